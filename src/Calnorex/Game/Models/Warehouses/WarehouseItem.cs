/*
 * Carries one warehouse item's display and cost data. The constructor sets it once and the item
 * views read it; only StatCost and StockCost stay writable afterwards.
 */
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Game.Models.Warehouses
{
    public class WarehouseItem
    {
        /// <summary>
        /// Arguments are taken by position and many neighbouring ones are ints, so swapping
        /// currentQuantity and maxQuantity would still compile. Note that costQuantity comes before
        /// costIconName in this list.
        /// </summary>
        public WarehouseItem(int code, string name, string iconName, IStatUnit statCost, int stockCost, int costQuantity, string costIconName, int requiredLevel, bool locked, int currentQuantity, int maxQuantity, int deltaQuantity, bool markAsNew)
        {
            this.Code = code;
            this.Name = name;
            this.IconName = iconName;
            this.StatCost = statCost;
            this.StockCost = stockCost;
            this.CostIconName = costIconName;
            this.CostQuantity = costQuantity;
            this.RequiredLevel = requiredLevel;
            this.Locked = locked;
            this.CurrentQuantity = currentQuantity;
            this.MaxQuantity = maxQuantity;
            this.DeltaQuantity = deltaQuantity;
            this.MarkAsNew = markAsNew;
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        public string IconName { get; private set; }

        public int CostQuantity { get; private set; }

        public string CostIconName { get; private set; }

        public int RequiredLevel { get; private set; }

        /// <summary>
        /// When true, the item view hides the buy button, dims the cell and ignores buy clicks.
        /// </summary>
        public bool Locked { get; private set; }

        public int CurrentQuantity { get; private set; }

        public int MaxQuantity { get; private set; }

        public int DeltaQuantity { get; private set; }

        public bool MarkAsNew { get; private set; }

        /// <summary>
        /// Unlike the properties, these public fields can be changed after construction.
        /// </summary>
        public IStatUnit StatCost;

        public int StockCost;
    }
}
