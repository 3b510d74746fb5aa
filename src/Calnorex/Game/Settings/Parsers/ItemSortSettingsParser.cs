using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Settings.Parsers.Dtos.Items;

namespace Calnorex.Game.Settings.Parsers
{
    /// <summary>
    /// Maps item sort definitions into a table keyed by id.
    /// </summary>
    public class ItemSortSettingsParser : BaseSettingsParser<ItemSortConfigDto>
    {
        public ItemSortSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(ItemSortConfigDto config, ParserContext context)
        {
            var itemSortDefinitions = new Dictionary<int, ItemSortDefinition>();
            var mapper = new ItemSortDefinitionMapper(context.Log);
            foreach (var itemSort in config.ItemSortDefinitions)
            {
                yield return mapper.Map(itemSort);
                var defn = (ItemSortDefinition)context.Pop();
                // A duplicate sort id throws.
                itemSortDefinitions.Add(defn.Id, defn);
            }
            context.Push(itemSortDefinitions);
        }
    }
}
