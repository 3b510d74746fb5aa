/*
 * Holds a path-finding walkability map for each grid and updates it from item events. Maps are
 * created lazily on the first lookup of a grid: the configured unwalkable rectangles are marked,
 * then every item the grid already holds. From then on, the place, remove and move handlers that
 * Init registers occupy or vacate an item's footprint on the map of the item's grid. GetMap and
 * IsWalkable always use the grid with code CurrentGridCode, which is 1 from construction.
 */
using System.Collections.Generic;

using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.PathFinding.Map.Implementation;
using Calnorex.Commons.Services.Grids;

namespace Calnorex.Commons.PathFinding.Map
{
    public class PathFindingMapManager
    {
        /// <summary>
        /// Built maps keyed by grid. Entries are added only in FindMap, and the event handlers
        /// update them in place.
        /// </summary>
        private Dictionary<IGrid, AbstractMap> maps; 

        public PathFindingMapManager()
        {
            CurrentGridCode = 1;
            maps = new Dictionary<IGrid, AbstractMap>();
        }

        public int CurrentGridCode { get; private set; }

        /// <summary>
        /// Set this before calling Init, which adds the three handlers to it.
        /// </summary>
        public BasicEventManager BasicEventManager { private get; set; }

        public GridService GridService { private get; set; }

        /// <summary>
        /// Entries are "x,y,width,length" integer strings. They are read only while a grid's map is
        /// being created, so edits afterwards do not affect cached maps.
        /// </summary>
        public List<string> UnwalkableMap { private get; set; }

        public void Init()
        {
            BasicEventManager.AddHandler<PlaceItemEventArgs> (OnItemPlaced);
            BasicEventManager.AddHandler<RemovePlacedItemEventArgs>(OnItemRemoved);
            BasicEventManager.AddHandler<MoveItemEventArgs>(OnItemMoved);
        }

        public AbstractMap GetMap()
        {
            IGrid grid = GridService.GetGrid(CurrentGridCode);

            return FindMap(grid);
        }

        public bool IsWalkable(int x, int y)
        {
            IGrid grid = GridService.GetGrid(CurrentGridCode);

            AbstractMap map = FindMap(grid);

            return map.IsWalkable(x, y);
        }

        private void OnItemPlaced(object sender, PlaceItemEventArgs arg)
        {
            PlaceItem(arg.Item);
        }

        /// <summary>
        /// The grid is found from item.Position's grid code, while the rectangle's corner uses the
        /// Placeable capability's position.
        /// </summary>
        private void PlaceItem(Item item)
        {
            IGrid grid = GridService.GetGrid(item.Position.gridCode);        

            AbstractMap map = FindMap(grid);

            Rectangle rectangle = GetRectangle(item);

            map.OccupyNodes(rectangle);
        }

        private void OnItemRemoved(object sender, RemovePlacedItemEventArgs arg)
        {
            RemoveItem(arg.Item);
        }

        private void RemoveItem(Item item)
        {
            IGrid grid = GridService.GetGrid(item.Position.gridCode);

            AbstractMap map = FindMap(grid);

            Rectangle rectangle = GetRectangle(item);

            map.VacateNodes(rectangle);
        }

        private void RemoveItem(Item item, TilePosition position)
        {
            IGrid grid = GridService.GetGrid(position.gridCode);

            AbstractMap map = FindMap(grid);

            Rectangle rectangle = GetRectangle(item, position);

            map.VacateNodes(rectangle);
        }

        /// <summary>
        /// The vacate must run first. A 2 by 2 item moving from (0,0) to (1,0) shares the x = 1
        /// tiles between both footprints, and vacating after placing would clear them even though
        /// the item now covers them.
        /// </summary>
        private void OnItemMoved(object sender, MoveItemEventArgs e)
        {
            RemoveItem(e.Item, e.FromPosition);
            PlaceItem(e.Item);
        }

        private Rectangle GetRectangle(Item item)
        {
            Placeable placeable = item.GetCapability<Placeable>();
            IPlaceableDefinition placeableDefinition = placeable.GetDefinition();

            Rectangle rectangle = new Rectangle(placeable.Position.x,
                placeable.Position.y,
                placeableDefinition.Width,
                placeableDefinition.Length);

            return rectangle;
        }

        private Rectangle GetRectangle(Item item, TilePosition position)
        {
            Placeable placeable = item.GetCapability<Placeable>();
            IPlaceableDefinition placeableDefinition = placeable.GetDefinition();

            Rectangle rectangle = new Rectangle(position.x,
                position.y,
                placeableDefinition.Width,
                placeableDefinition.Length);

            return rectangle;
        }

        /// <summary>
        /// For "2,3,4,5" this yields a rectangle at (2,3) with width 4 and length 5. Non-integer
        /// parts make int.Parse throw, fewer than four parts throws on the index, and extra parts
        /// are ignored.
        /// </summary>
        private Rectangle GetRectangle(string splitable)
        {
            string[] splitted = splitable.Split(',');

            return new Rectangle(int.Parse(splitted[0]),
                                 int.Parse(splitted[1]),
                                 int.Parse(splitted[2]),
                                 int.Parse(splitted[3]));
        }

        /// <summary>
        /// A null grid gives null. Otherwise the map is created and cached on the first request for
        /// that grid, and the cached one is returned afterwards.
        /// </summary>
        private AbstractMap FindMap(IGrid grid)
        {
            if (grid != null)
            {
                if (!maps.ContainsKey(grid))
                {
                    AbstractMap map = CreateMap(grid);
                    maps.Add(grid, map);
                }

                return maps[grid];
            }

            return null;
        }

        /// <summary>
        /// The unwalkable rectangles are applied before the grid's current items, on a map sized by
        /// the grid's dimension.
        /// </summary>
        private AbstractMap CreateMap(IGrid grid)
        {
            AbstractMap map = new DefaultMap(grid.Dimension);
            SetupUnwlkableMap(map);
            SetupItemMap(map, grid);
            return map;
        }

        private void SetupItemMap(AbstractMap map, IGrid grid)
        {
            foreach (Item item in grid.GetItems())
            {
                map.OccupyNodes(this.GetRectangle(item), true);
            }
        }

        private void SetupUnwlkableMap(AbstractMap map)
        {
            if (UnwalkableMap != null)
            {
                foreach (string splitable in UnwalkableMap)
                {
                    Rectangle rectangle = GetRectangle(splitable);
                    map.OccupyNodes(rectangle, false);
                }
            }
        }
    }
}
