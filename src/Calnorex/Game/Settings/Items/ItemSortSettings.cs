/*
 * Looks up each item code's sort definition and falls back to an empty definition for unknown
 * codes. It also provides comparison methods that order cards, item codes or equipment by the
 * Index of those definitions.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Settings.Items
{
    public class ItemSortSettings : ISettings
    {
        private Dictionary<int, ItemSortDefinition> items;

        public ItemSortSettings(Dictionary<int, ItemSortDefinition> items)
        {
            this.items = items;
        }

        public ItemSortDefinition GetItemSort(int itemCode)
        {
            // Unknown codes never throw; they get ItemSortDefinition.Empty for that code instead
            // of a stored entry.
            return !items.ContainsKey(itemCode) ? ItemSortDefinition.Empty(itemCode) : items[itemCode];
        }

        public int CardsSorter(ICardStockable cardA, ICardStockable cardB)
        {
            return CardsSorter(cardA.ItemCode, cardB.ItemCode);
        }

        public int CardsSorter(int codeA, int codeB)
        {
            int indexA = GetItemSort(codeA).Index;
            int indexB = GetItemSort(codeB).Index;
            // A negative result puts A first: indices 3 and 7 give -4.
            return indexA - indexB;
        }

        public int CardsSorter(EquipmentDefinition equipmentA, EquipmentDefinition equipmentB)
        {
            int indexA = GetItemSort(equipmentA.Code).Index;
            int indexB = GetItemSort(equipmentB.Code).Index;
            return indexA - indexB;
        }

    }
}
