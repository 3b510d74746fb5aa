#region

using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// A grid of tiles, Dimension wide and long, of which its Area may be used. A placed item
    /// lies on every tile of its width and length from its position; the grid's indexes
    /// (capabilities that cache items) are kept up to date as items come and go.
    /// </summary>
    public class Grid : Capable, IGrid, IGridData
    {
        private readonly Tile[,] tiles;
        private readonly List<Item> items = new List<Item>();
        private readonly System.Random random = new System.Random();

        public Grid(int gridCode, Dimension dimension, GridArea area)
        {
            GridCode = gridCode;
            Dimension = dimension;
            Area = area;
            tiles = new Tile[dimension.Width, dimension.Length];
            for (int x = 0; x < dimension.Width; x++)
            {
                for (int y = 0; y < dimension.Length; y++)
                {
                    tiles[x, y] = new Tile();
                }
            }
        }

        public int GridCode { get; private set; }

        public GridArea Area { get; private set; }

        public Dimension Dimension { get; private set; }

        public IEnumerable<Item> GetItems()
        {
            return items;
        }

        public ITile GetTileAt(int x, int y)
        {
            return IsInside(x, y) ? tiles[x, y] : null;
        }

        public IEnumerable<Item> GetItemsAt(int x, int y)
        {
            ITile tile = GetTileAt(x, y);
            return tile != null ? tile.Items : (IEnumerable<Item>)new Item[0];
        }

        public Item GetFirstItemAt(int x, int y)
        {
            ITile tile = GetTileAt(x, y);
            return tile != null ? tile.FirstItem : null;
        }

        public Item GetLastItemAt(int x, int y)
        {
            ITile tile = GetTileAt(x, y);
            return tile != null ? tile.LastItem : null;
        }

        public bool IsWalkable(int x, int y)
        {
            return IsValidPoint(x, y) && tiles[x, y].IsWalkable();
        }

        /// <summary>
        /// The collision of the top item on the tile; null on an empty tile.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            return Tile.GetCollision(GetLastItemAt(x, y));
        }

        /// <summary>
        /// An empty tile of the area taken at random; (-1, -1) when there is none.
        /// </summary>
        public Index2 GetEmptyTile()
        {
            var empty = new List<Index2>();
            for (int x = 0; x < Dimension.Width; x++)
            {
                for (int y = 0; y < Dimension.Length; y++)
                {
                    if (IsEmptyTile(x, y))
                    {
                        empty.Add(new Index2(x, y));
                    }
                }
            }
            return empty.Count > 0 ? empty[random.Next(empty.Count)] : new Index2(-1, -1);
        }

        public bool IsEmptyTile(int x, int y)
        {
            return IsValidPoint(x, y) && tiles[x, y].IsEmpty();
        }

        /// <summary>
        /// Whether the tile is on the grid and in its area.
        /// </summary>
        public bool IsValidPoint(int x, int y)
        {
            return IsInside(x, y) && Area.Contains(x, y);
        }

        public void AddItemAt(Item item, TilePosition position)
        {
            IPlaceable placeable = item.GetOwnCapability<IPlaceable>();
            if (placeable != null)
            {
                placeable.Position = position;
            }
            foreach (Index2 tile in GetFootprint(item, position))
            {
                tiles[tile.x, tile.y].AddItem(item);
            }
            if (!items.Contains(item))
            {
                items.Add(item);
            }
            foreach (ICapability capability in GetCapabilities())
            {
                ICacheCapability<Item> cache = capability as ICacheCapability<Item>;
                if (cache != null)
                {
                    cache.Add(item);
                }
            }
        }

        public void RemoveItem(Item item)
        {
            foreach (Tile tile in tiles)
            {
                tile.RemoveItem(item);
            }
            items.Remove(item);
            foreach (ICapability capability in GetCapabilities())
            {
                ICacheCapability<Item> cache = capability as ICacheCapability<Item>;
                if (cache != null)
                {
                    cache.Remove(item);
                }
            }
        }

        /// <summary>
        /// The tiles on the grid that an item of that definition lies on from a position.
        /// </summary>
        public IEnumerable<Index2> GetFootprint(Item item, TilePosition position)
        {
            return GetFootprint(item.GetCapability<IPlaceableDefinition>(), position);
        }

        public IEnumerable<Index2> GetFootprint(IPlaceableDefinition placeable, TilePosition position)
        {
            int width = placeable != null ? placeable.Width : 1;
            int length = placeable != null ? placeable.Length : 1;
            for (int x = position.x; x < position.x + width; x++)
            {
                for (int y = position.y; y < position.y + length; y++)
                {
                    if (IsInside(x, y))
                    {
                        yield return new Index2(x, y);
                    }
                }
            }
        }

        private bool IsInside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Dimension.Width && y < Dimension.Length;
        }
    }
}
