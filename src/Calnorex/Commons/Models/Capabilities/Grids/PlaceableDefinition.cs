#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Grids
{
    /// <summary>
    /// Item settings "placeable": the size and collision of an item on a grid, and whether it
    /// may be moved, rotated or placed more than once. Each placed item gets a Placeable.
    /// </summary>
    public class PlaceableDefinition : IPlaceableDefinition
    {
        public PlaceableDefinition(CollisionMap collisionMap, bool moveable, bool rotatable, bool multiplace)
        {
            CollisionMap = collisionMap;
            Moveable = moveable;
            Rotatable = rotatable;
            Multiplace = multiplace;
        }

        public string Name
        {
            get { return "placeable"; }
        }

        public CollisionMap CollisionMap { get; private set; }

        public bool Moveable { get; private set; }

        public bool Rotatable { get; private set; }

        public bool Multiplace { get; private set; }

        public int Width
        {
            get { return CollisionMap.Width; }
        }

        public int Length
        {
            get { return CollisionMap.Length; }
        }

        public IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position,
            Dictionary<string, object> info, params object[] extraInfo)
        {
            return position != null ? new Placeable(this, position) : null;
        }
    }
}
