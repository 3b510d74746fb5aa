using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades.Processors;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;

namespace Calnorex.Game.Services.Stock
{
	/// <summary>
	/// What is missing of a resource is bought in the resource's packages: the fewest that cover
	/// it, at what they cost in stats (gems). What has no packages cannot be bought: no cost.
	/// </summary>
	public class BuyableStockCostCalculator : IBuyableStockCostCalculator
	{
		protected GameStockFacade StockFacade { get; set; }

		protected GameItemFacade ItemFacade { get; set; }

		public IEnumerable<ITradeValue> CalculateCost (int code, int quantity, IOperationContext context)
		{
			var totals = new Dictionary<IStatUnit, int> ();
			if (ItemFacade.GetItemDefinitionsByTag (StockFacade.GetStockTag (code)).Count == 0) {
				return new ITradeValue[0];
			}
			foreach (PakageItem package in StockFacade.Pakage (code, quantity)) {
				int total;
				totals.TryGetValue (package.Unit, out total);
				totals[package.Unit] = total + package.Cost * package.Quantity;
			}
			var cost = new List<ITradeValue> ();
			foreach (KeyValuePair<IStatUnit, int> total in totals) {
				cost.Add (new UserStatTradeValue (total.Key, total.Value));
			}
			return cost;
		}
	}
}
