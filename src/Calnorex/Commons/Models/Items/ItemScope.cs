#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Items
{
    /// <summary>
    /// Where items are kept: placed on a grid, or held in the rack (items with no place, such as
    /// the map's missions).
    /// </summary>
    public class ItemScope
    {
        private static readonly Dictionary<string, ItemScope> byName = new Dictionary<string, ItemScope>();

        public static readonly ItemScope Grid = new ItemScope("grid");
        public static readonly ItemScope Rack = new ItemScope("rack");

        private ItemScope(string name)
        {
            Name = name;
            byName[name] = this;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public static ItemScope GetByName(string name)
        {
            ItemScope scope;
            return name != null && byName.TryGetValue(name.ToLowerInvariant(), out scope) ? scope : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
