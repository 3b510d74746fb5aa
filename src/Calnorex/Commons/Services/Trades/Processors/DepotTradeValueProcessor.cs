/*
 * Works out which depot a depot trade value means and moves items in or out of it through the
 * depot service. Every operation first looks for a single depot item. When there is none, it works
 * on the deposited totals across the grid with code GridCode, limited to the value's scopes.
 * Amounts are the per-unit quantity times the operation's quantity, and the returned values carry
 * the resolved amount.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Depots;
using Calnorex.Commons.Services.Grids;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// Puts into and takes from depots: the depot of the item the operation is on when it is
	/// one, else that of the first item of the value's depot code on the town grid, else the
	/// depots of the value's scope (grid and rack when none is named).
	/// </summary>
	public class DepotTradeValueProcessor : TradeValueProcessor
	{
		/// <summary>
		/// Every grid lookup in this class uses this code.
		/// </summary>
		public const int GridCode = 1;

		protected IDepotService DepotService { get; set; }

		protected IGridService GridService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(DepotTradeValue); }
		}

		public override IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			var depotValue = (DepotTradeValue)value;
			Item depot = FindDepot (depotValue, context);
			// With a depot item, only that item's own content counts; otherwise the count is the
			// quantity deposited over the scoped grid items.
			int have = depot != null
				? depot.GetCapability<IDepot> ().Content.GetQuantity (depotValue.Code)
				: DepotService.GetDepositedQuantity (GridCode, depotValue.Code, GetScopes (depotValue));
			// Example: 2 per unit times 4 needs 8, so 5 held leaves 3 missing; holding more than
			// needed gives 0.
			return new[] { new CostStatus (value, Math.Max (0, GetQuantity (depotValue, context) * quantity - have)) };
		}

		public override IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			var depotValue = (DepotTradeValue)value;
			int amount = GetQuantity (depotValue, context) * quantity;
			Item depot = FindDepot (depotValue, context);
			if (depot != null) {
				DepotService.RemoveItem (depot, depotValue.Code, amount);
			} else {
				DepotService.RemoveItem (GridCode, depotValue.Code, amount, null, GetScopes (depotValue));
			}
			return new[] { Resolved (depotValue, amount) };
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			var depotValue = (DepotTradeValue)value;
			int amount = GetQuantity (depotValue, context) * quantity;
			Item depot = FindDepot (depotValue, context);
			if (depot != null) {
				DepotService.DepositItem (depot, depotValue.Code, amount);
			} else {
				DepotService.DepositItem (GridCode, depotValue.Code, amount, null, GetScopes (depotValue));
			}
			return new[] { Resolved (depotValue, amount) };
		}

		private Item FindDepot (DepotTradeValue value, IOperationContext context)
		{
			// A depot code on the value takes priority: the first grid item with that code is
			// returned, or null, and the operated item is then never considered.
			if (value.DepotItemCode.HasValue) {
				foreach (Item item in GridService.GetItems (GridCode)) {
					if (item.Code == value.DepotItemCode.Value) {
						return item;
					}
				}
				return null;
			}
			// Otherwise the context's item entry is used, but only when it has the depot
			// capability.
			Item operated = context.Get ("item") as Item;
			return operated != null && operated.HasCapability<IDepot> () ? operated : null;
		}

		private static ItemScope[] GetScopes (DepotTradeValue value)
		{
			ItemScope scope = ItemScope.GetByName (value.DepotItemScope);
			// When the name matches no scope, both Grid and Rack are searched.
			return scope != null ? new[] { scope } : new[] { ItemScope.Grid, ItemScope.Rack };
		}

		private static DepotTradeValue Resolved (DepotTradeValue value, int quantity)
		{
			// Copies the scope, depot code and category, and replaces only the quantity.
			return new DepotTradeValue (value.Code, quantity, value.DepotItemScope, value.DepotItemCode) { Category = value.Category };
		}
	}
}
