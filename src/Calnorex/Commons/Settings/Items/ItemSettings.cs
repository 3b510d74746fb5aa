#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Items
{
    /// <summary>
    /// The item definitions of the item settings, by code, with the storages (a name and the
    /// counter that limits what it holds) that stockable items go to.
    /// </summary>
    public class ItemSettings : ISettings
    {
        private readonly Dictionary<int, ItemDefinition> items;
        private readonly Dictionary<string, int> storages;

        public ItemSettings(Dictionary<int, ItemDefinition> items, Dictionary<string, int> storages)
        {
            this.items = items;
            this.storages = storages ?? new Dictionary<string, int>();
        }

        public bool ExistsItemDefinition(int code)
        {
            return items.ContainsKey(code);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public ItemDefinition GetItemDefinition(int code)
        {
            ItemDefinition definition;
            if (items.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No item for code " + code);
        }

        /// <summary>
        /// Adds the definition of items that other settings describe (the missions of the maps).
        /// </summary>
        public void AddItemDefinition(ItemDefinition definition)
        {
            items[definition.Code] = definition;
        }

        public IEnumerable<ItemDefinition> GetItemDefinitions()
        {
            return items.Values;
        }

        /// <summary>
        /// The definitions that have the tag, in code order of the settings.
        /// </summary>
        public IList<ItemDefinition> GetItemsByTag(string tag)
        {
            var result = new List<ItemDefinition>();
            foreach (ItemDefinition definition in items.Values)
            {
                ITaggable taggable = definition.GetCapability<ITaggable>();
                if (taggable != null && taggable.HasTag(tag))
                {
                    result.Add(definition);
                }
            }
            return result;
        }

        public IEnumerable<string> GetStorages()
        {
            return storages.Keys;
        }

        /// <summary>
        /// The code of the counter that limits what a storage holds; throws KeyNotFoundException
        /// for an unknown storage.
        /// </summary>
        public int GetStorageLimitCounter(string storage)
        {
            return storages[storage];
        }
    }
}
