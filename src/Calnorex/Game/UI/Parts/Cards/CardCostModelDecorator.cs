using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.UI.Parts.Cards
{
	/// <summary>
	/// Exposes a card's costs to the view and flags which ones the player cannot cover.
	/// </summary>
	public class CardCostModelDecorator : ICardCostModel
	{
		private StockableCardModel model;
		private IEnumerable<ItemInfo> costs;
		public CardCostModelDecorator (StockableCardModel model)
		{
			this.model = model;
			// Costs are taken once here, so the list stays fixed for the life of this decorator
			// even if the model's prices change. A card shown without a building to make it (the
			// war temple's army, a storage's spells) has none to list.
			costs = model.GetCosts() ?? new List<ItemInfo>();
		}

		public bool HasProducingTime {
			get {
				return model.ProductionTimeSecs.HasValue;
			}
		}

		public IEnumerable<ItemInfo> Costs 
		{
			get
			{
				return costs;
			}
		}

		public bool IsMissingCost(ItemInfo itemInfo)
		{
			// A cost counts as missing when any quantity remains uncovered; zero or less means it
			// is affordable.
			return model.ItemFacade.GetCostStatus(itemInfo, null).MissingQuantity > 0;
		}
	}
}
