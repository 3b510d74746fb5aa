/*
 * Turns counter and stock events for two fixed codes into builder events and reads the builder
 * counts back on demand. Init needs BasicEventManager set first and registers three handlers. Each
 * handler ignores its payload and dispatches a new builder event through the same manager.
 */
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Game.Events.Builders;

namespace Calnorex.Game.Facades.Characters
{
	public class CharacterFacade : BaseFacade
	{
		private const int TOTAL_CONSTRUCTORS_COUNTER = 5050;

		private const int CONSTRUCTOR_CODE = 5104;

		public CounterFacade CounterFacade { get; set; }

		public StockFacade StockFacade { get; set; }

		public BasicEventManager BasicEventManager { get; set; }

		public CharacterFacade()
		{
		}

		public void Init()
		{
			// Only increases of counter 5050 reach this handler, and each one yields one
			// new-builder event whatever the amount.
			this.BasicEventManager.AddHandler<IncreaseCounterEventArgs>(OnIncreaseCounter, TOTAL_CONSTRUCTORS_COUNTER);
			this.BasicEventManager.AddHandler<StockItemEventArgs>(OnStockItem, CONSTRUCTOR_CODE);
			this.BasicEventManager.AddHandler<RemoveStockedItemEventArgs>(OnRemoveStockedItem, CONSTRUCTOR_CODE);
		}

		public int GetTotalConstructors()
		{
			return CounterFacade.GetValue(TOTAL_CONSTRUCTORS_COUNTER);
		}

		public int GetFreeConstructors()
		{
			// Free builders are the stocked quantity under code 5104, kept apart from the running
			// total in counter 5050.
			return StockFacade.GetQuantity(CONSTRUCTOR_CODE);
		}

		private void OnIncreaseCounter(object sender, IncreaseCounterEventArgs evt)
		{
			this.BasicEventManager.Dispatch(this, new NewBuilderEventArgs());
		}

		private void OnStockItem(object sender, StockItemEventArgs evt)
		{
			this.BasicEventManager.Dispatch(this, new BuilderAvailableEventArgs());
		}

		private void OnRemoveStockedItem(object sender, RemoveStockedItemEventArgs evt)
		{
			// Fires on every removal, without checking the quantity still in stock.
			this.BasicEventManager.Dispatch(this, new BuilderNotAvailableEventArgs());
		}
	}
}
