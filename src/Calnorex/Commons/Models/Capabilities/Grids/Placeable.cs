/*
 * Records where one item sits on a grid. The definition is fixed at construction, while the tile
 * position can be changed later. The owning item stays null until SetCapable is called, so code
 * reading Item must run after that.
 */
#region

using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Grids
{
    /// <summary>
    /// The place of one item on a grid.
    /// </summary>
    public class Placeable : IPlaceable
    {
        private readonly IPlaceableDefinition definition;

        public Placeable(IPlaceableDefinition definition, TilePosition position)
        {
            this.definition = definition;
            Position = position;
        }

        public string Name
        {
            get { return "placeable"; }
        }

        public Item Item { get; private set; }

        public TilePosition Position { get; set; }

        public IPlaceableDefinition GetDefinition()
        {
            return definition;
        }

        public void SetCapable(Item capable)
        {
            Item = capable;
        }
    }
}
