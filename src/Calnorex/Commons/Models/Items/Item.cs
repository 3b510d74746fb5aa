#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;

#endregion

namespace Calnorex.Commons.Models.Items
{
    /// <summary>
    /// One item of the world (a building on the town's grid, a mission in the rack, ...): its
    /// id, its definition, and the capabilities made for it from the definition (its state, its
    /// place, its depot, ...). A capability lookup answers the item's own capabilities first and
    /// then those of its definition, so an item "has" all that its definition has.
    /// </summary>
    public class Item : Capable, IInfoMappable, IComparable<Item>
    {
        public Item(int id, ItemDefinition definition, Dictionary<string, object> info)
        {
            Id = id;
            Definition = definition;
            Info = info ?? new Dictionary<string, object>();
        }

        public int Id { get; private set; }

        public ItemDefinition Definition { get; private set; }

        public int Code
        {
            get { return Definition.Code; }
        }

        /// <summary>
        /// The info the item was created with (the server's view of its dynamic capabilities).
        /// </summary>
        public Dictionary<string, object> Info { get; private set; }

        /// <summary>
        /// Where the item is placed; null for an item that cannot be placed (a rack item).
        /// </summary>
        public TilePosition Position
        {
            get
            {
                IPlaceable placeable = GetOwnCapability<IPlaceable>();
                return placeable != null ? placeable.Position : null;
            }
        }

        public T GetOwnCapability<T>() where T : ICapability
        {
            return base.GetCapability<T>();
        }

        public override object GetCapability(Type type)
        {
            return base.GetCapability(type) ?? Definition.GetCapability(type);
        }

        public override void AddCapability(ICapability capability)
        {
            base.AddCapability(capability);
            ICapableAware<Item> aware = capability as ICapableAware<Item>;
            if (aware != null)
            {
                aware.SetCapable(this);
            }
        }

        public int CompareTo(Item other)
        {
            return Id.CompareTo(other.Id);
        }

        public override string ToString()
        {
            return string.Format("Item {0} {1}", Id, Definition);
        }
    }
}
