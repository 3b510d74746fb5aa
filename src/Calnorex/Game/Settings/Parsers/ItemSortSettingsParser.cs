/*
 * Maps every item sort entry into a dictionary keyed by its code and stores the dictionary as item
 * sort settings.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Parsers.Dtos.Items;

namespace Calnorex.Game.Settings.Parsers
{
    public class ItemSortSettingsParser : BaseSettingsParser<ItemSortConfigDto>
    {
        public ItemSortSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(ItemSortConfigDto config, ParserContext context)
        {
            var itemSortDefinitions = new Dictionary<int, ItemSortDefinition>();
            var mapper = MapperFactory.Get<ItemSortDefinitionMapper>();
            // All items are mapped in one pass with no yield in between, so a long list is not
            // split across steps.
            foreach (var itemSort in config.Items)
            {
                var defn = mapper.Map(itemSort);
                // A duplicate item code throws.
                itemSortDefinitions.Add(defn.Code, defn);
            }
            yield return null;
            // Settings are assigned only after the single yield, so they are set on the second
            // resume of the enumerator.
            context.Settings = new ItemSortSettings(itemSortDefinitions);
        }
    }
}
