/*
 * Holds while the stock of one item is larger than the number of characters in one character
 * manager, optionally inverted. Setup reads the item code and the manager from the condition's
 * properties and subscribes Change to character added and removed messages. Initiate registers
 * stock added and removed handlers, and Finalise unregisters them. Every such signal ends in
 * Change, which the base class holds back while the condition is paused.
 */
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition {

	public class ItemWithinStockQuantityCondition : PausableCondition {

		private int itemCode;
		private CharacterManager manager;

		#region Dependency Injection

		public StockFacade StockFacade { private get; set; }
		public GeneralCharacterManager GeneralManager { private get; set; }
		public MessengerManager Messenger { private get; set; }
		public BasicEventManager BasicEventManager { private get; set; }

		#endregion

		/// <summary>
		/// Setup, with its property reads and message subscriptions, runs only on a read that finds
		/// manager null, so the first Accomplished call is what configures the condition.
		/// </summary>
		public CharacterManager Manager {

			private get {

				if (manager == null)
					Setup();

				return manager;

			}

			set {

				manager = value;

			}

		}

		public override void Initiate() {

			base.Initiate();

			BasicEventManager.AddHandler<StockItemEventArgs>(OnStockedItem);
			BasicEventManager.AddHandler<RemoveStockedItemEventArgs>(OnUnstockedItem);

		}

		public override void Finalise() {

			base.Finalise();

			BasicEventManager.RemoveHandler<StockItemEventArgs>(OnStockedItem);
			BasicEventManager.RemoveHandler<RemoveStockedItemEventArgs>(OnUnstockedItem);

		}

		public override bool Accomplished() {

			int characterCount = Manager.characters.Count;
			int quantity = StockFacade.GetQuantity(itemCode);
			// The comparison is strict: with 3 characters a stock of 3 gives false and a stock of
			// 4 gives true, before DoInvert can flip it.
			bool val = quantity > characterCount;
			return DoInvert(val);

		}

		void Setup() {

			itemCode = Properties["itemCode"].GetValue<int>();
			manager = GeneralManager.GetManager(Properties["manager"].GetValue<string>());

			Messenger.SuscribeListener(MessageType.AddedCharacter, Change);
			Messenger.SuscribeListener(MessageType.RemovedCharacter, Change);

		}

		/// <summary>
		/// Stock events for other item codes are ignored, so only the configured item triggers a
		/// re-evaluation.
		/// </summary>
		void OnStockedItem(object sender, StockItemEventArgs e) {

			if (e.Item.Code == itemCode)
				Change();

		}

		void OnUnstockedItem(object sender, RemoveStockedItemEventArgs e) {

			if (e.Item.Code == itemCode)
				Change();

		}
	}
}
