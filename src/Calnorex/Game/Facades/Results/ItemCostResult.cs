/*
 * An immutable holder for a cost: a stat cost, a stock item value, a quantity and an icon name.
 */
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Game.Facades.Results
{
    public class ItemCostResult
    {
        public IStatUnit StatCost { get; private set; }
        public int StockItemCost { get; private set; }
        public int Quantity { get; private set; }
        public string IconName { get; private set; }

        public ItemCostResult(IStatUnit stat, int stockItemCode, int quantity, string iconName)
        {
            this.StatCost = stat;
            // The constructor's stockItemCode argument is stored in StockItemCost.
            this.StockItemCost = stockItemCode;
            this.Quantity = quantity;
            this.IconName = iconName;
        }
    }
}
