#region

using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Grids
{
    /// <summary>
    /// Describes the capability of placing an item on top of a grid.
    /// </summary>
    public interface IPlaceable : ICapability, IDynamicCapability, ICapableAware<Item>
    {
        IPlaceableDefinition GetDefinition();

        /// <summary>
        /// Position is read-write so the item can be moved. The placement rules, such as Moveable,
        /// come from GetDefinition.
        /// </summary>
        TilePosition Position { get; set; }
    }
}
