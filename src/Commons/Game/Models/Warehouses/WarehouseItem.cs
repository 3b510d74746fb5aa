/*
 * Describes one warehouse entry: its code, name and icon; its cost as a stat unit plus a stock
 * amount, with the cost's quantity and icon; the required level and lock state; the current,
 * maximum and delta quantities; and a new-item flag. The constructor copies each argument into the
 * member of the same name.
 */
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Persistence.Records;

namespace Commons.Game.Models.Warehouses
{
	public class WarehouseItem
	{
		public WarehouseItem(int code, string name, string iconName,
		                    IStatUnit statCost, int stockCost, int costQuantity, string costIconName, 
		                    int requiredLevel, bool locked, int currentQuantity, int maxQuantity, int deltaQuantity, bool markAsNew)
		{
			Code = code;
			Name = name;
			IconName = iconName;
			StatCost = statCost;
		    StockCost = stockCost;
			CostIconName = costIconName;
			CostQuantity = costQuantity;
			RequiredLevel = requiredLevel;
			Locked = locked;
			CurrentQuantity = currentQuantity;
			MaxQuantity = maxQuantity;
			DeltaQuantity = deltaQuantity;
			MarkAsNew = markAsNew;
		}

		public int Code { get; private set; }
		public string Name { get; private set; }
		public string IconName { get; private set; }
		/// <summary>
		/// Unlike the other members, StatCost and StockCost are public fields, so they can be
		/// changed after construction.
		/// </summary>
		public IStatUnit StatCost;
		public int StockCost;
		public int CostQuantity { get; private set; }
		public string CostIconName { get; private set; }
		public int RequiredLevel { get; private set; }
		public bool Locked { get; private set; }
		public int CurrentQuantity { get; private set; }
		public int MaxQuantity { get; private set; }
		public int DeltaQuantity { get; private set; }
		public bool MarkAsNew { get; private set; }
	}
}
