/*
 * Holds a closed set of rarity values; each constructor registers its instance in a shared id map
 * while the static fields are built, so GetById can turn a stored id string back into the same
 * shared instance, which can then be compared by reference.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Game.Models.Capabilities.Rarities
{
    /// <summary>
    /// How rare an item is; a lower priority is rarer.
    /// </summary>
    public class RarityCategory
    {
        /// <summary>
        /// Must stay above the instances: static initializers run in text order, and each
        /// constructor writes into this map.
        /// </summary>
        private static readonly Dictionary<string, RarityCategory> byId = new Dictionary<string, RarityCategory>();

        public static readonly RarityCategory Legendary = new RarityCategory("legendary", "Legendary", 1);
        public static readonly RarityCategory Epic = new RarityCategory("epic", "Epic", 2);
        public static readonly RarityCategory Rare = new RarityCategory("rare", "Rare", 3);
        public static readonly RarityCategory Common = new RarityCategory("common", "Common", 4);
        public static readonly RarityCategory Unknown = new RarityCategory("unknown", "Unknown", 5);

        private RarityCategory(string id, string name, int priority)
        {
            Id = id;
            Name = name;
            Priority = priority;
            byId[id] = this;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public int Priority { get; private set; }

        /// <summary>
        /// Unknown for an empty or unknown id; ids are read in any case.
        /// </summary>
        public static RarityCategory GetById(string id)
        {
            RarityCategory category;
            // Example: "EPIC" is lowered to "epic" and gives Epic; null or "mythic" gives Unknown.
            return id != null && byId.TryGetValue(id.ToLowerInvariant(), out category) ? category : Unknown;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
