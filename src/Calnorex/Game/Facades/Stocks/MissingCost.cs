using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Game.Facades.Stocks
{
	/// <summary>
	/// Quantity packages of the item of Code, each costing Cost of the stat Unit.
	/// </summary>
	public class PakageItem
	{
		public PakageItem (int code, int quantity, int cost, IStatUnit unit)
		{
			Code = code;
			Quantity = quantity;
			Cost = cost;
			Unit = unit;
		}

		public int Code { get; private set; }

		public int Quantity { get; private set; }

		public int Cost { get; private set; }

		public IStatUnit Unit { get; private set; }
	}

	/// <summary>
	/// The packages that buy what a cost is missing, with how their price is shown.
	/// </summary>
	public class MissingCost : PakageItem
	{
		public MissingCost (int code, int quantity, int cost, IStatUnit unit, StatTradeValueInfo costInfo) : base (code, quantity, cost, unit)
		{
			CostInfo = costInfo;
		}

		public StatTradeValueInfo CostInfo { get; private set; }
	}

	/// <summary>
	/// The grid of the player's active items (the town).
	/// </summary>
	public enum ItemStatesEnum
	{
		Active = 1
	}
}
