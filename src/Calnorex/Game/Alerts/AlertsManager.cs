/*
 * Turns failed-requirement and full-stock events into alert popups, and decides whether the
 * postponed command behind each alert runs. Init subscribes the two handlers on EventManager and
 * Dispose removes them, so Init must run after EventManager is set. Missing stock leads to a
 * constructor alert, a message, or a stock alert whose buy button executes the postponed command.
 * Missing stats lead to a gem purchase popup, and the purchase result then executes or cancels
 * that command. When the gem product list is not yet available, the popup and the pending result
 * are kept in fields, and a coroutine fills the popup once the result is done.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Events.Rules;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Facades.Billing;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Game.Popups;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Facades.Billing;
using Calnorex.Game.Facades.Commands;
using Calnorex.Commons.Facades.Commands;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Game.Alerts
{
	public class AlertsManager : IDisposable
	{
		/// <summary>
		/// Gem popup shown before its product list arrived. OpenPopup sets it only when the list is
		/// null, and CheckBillingFacderesult clears it after filling the popup.
		/// </summary>
		private BuyStatsPopup Popup = null;
		/// <summary>
		/// Pending product request, kept by ShowGetMorePopup when the first call does not report
		/// success. CheckBillingFacderesult polls it and then clears it.
		/// </summary>
		private AsyncResult<IList<IBillingProduct>> Result;

		public PopupManager PopupManager;
		public WorldSwitcher WorldSwitcher { private get; set; }
		public CoroutineRunner CoroutineRunner { get; set; }
		public BasicEventManager EventManager;

		public GameItemFacade ItemFacade;
		public GameCommandFacade CommandFacade;
		public GameStockFacade StockFacade;
		public GameBillingFacade BillingFacade;

		public void Init()
		{
			EventManager.AddHandler<FullStockEventArgs>(HandleFullStock);

			EventManager.AddHandler<MissingRequirementsEventArgs>(HandleMissingRequirements);
		}

		public void Dispose()
		{
			// The null check lets Dispose run even when no event manager was ever assigned.
			if (EventManager != null)
			{
				EventManager.RemoveHandler<FullStockEventArgs>(HandleFullStock);

				EventManager.RemoveHandler<MissingRequirementsEventArgs>(HandleMissingRequirements);
			}
		}
		
		/// <summary>
		/// Shows an alert on top of other popups, naming the storage building found by the given
		/// code.
		/// </summary>
		public void ShowStorageUnavailableAlertPopup(int firstStorageCode)
		{
			string localizationID = "UI.Popup.Alert.StorageNotAvailable";
			StorageAlertPopup popup = PopupManager.Create<StorageAlertPopup>("Alerts/StorageAlert");
			popup.SetStorageDataStore(ItemFacade.GetViewDefinition(firstStorageCode), firstStorageCode, localizationID);

			PopupManager.Show(popup, PopupShowOption.OnTop);
		}

		private void ShowFullStorageAlertPopup(Item storageItem)
		{
			// The storage controller is fetched by item id. Its upgradeable flag chooses between
			// the upgrade event and the final-level event, and both carry the building's name.
			var storage = ItemFacade.GetItemControllerById(storageItem.Id) as StorageBuildingController;
             
            if (storage.IsUpgradeable)
                EventManager.Dispatch(this, new FullStorageEventArgs(storage.ItemName));
            else
				EventManager.Dispatch(this, new FullStorageFinalEventArgs(storage.ItemName));
		}

		/// <summary>
		/// Routes on the kind of failed check. Only stock and stat shortfalls get popups. A
		/// grid-space shortfall leaves the postponed command neither executed nor cancelled, and
		/// any other result cancels it at once.
		/// </summary>
		protected virtual void HandleMissingRequirements(object sender, MissingRequirementsEventArgs evt)
		{
			ICanDoItResult result = evt.CanDoItResult;

			if(result is InsufficientStockResult)
			{
				var insufficientStock = result as InsufficientStockResult;
				var costsStatus = insufficientStock.StockCostsStatus;
				List<ItemInfo> itemInfos = new List<ItemInfo>();
				List<ItemInfo> costItemInfo = new List<ItemInfo>();

				// Only stock trade values are looked at, and other cost kinds are skipped. Each
				// lookup uses the missing quantity rather than the full cost: a cost of 10 with 4
				// missing looks up and prices 4.
				foreach (var cost in costsStatus)
				{
					var value = cost.TradeValue as StockTradeValue;

					if (value != null)
					{
						ItemInfo buildingInfo = ItemFacade.GetItemTradeValueInfo(
							new StockTradeValue(value.Code, cost.MissingQuantity, StockStrategy.Exact));
						// A missing builder or missing magatamas ends handling at once with its
						// own popup, even when other costs were already collected or still follow.
						// The stock alert is then not shown.
						if (buildingInfo.type == "constructor")
						{
							ShowOutOfConstructorPopup(
								(ItemTradeValueInfo) buildingInfo,
								evt.CommandDelegate,
								value.Code);
							return;
						}
						else if (value.Code == GameStockFacade.MagatamaCode) // magatamas
						{
							ShowOutOfMagatamasPopup(evt.CommandDelegate);
							return;
						}
						else
						{
							// Adds, in matching order, the price of buying the shortfall and the
							// info of the missing resource for the stock alert.
							costItemInfo.Add(StockFacade.GetCost(value.Code, cost.MissingQuantity));
							itemInfos.Add(buildingInfo);
						}
					}
				}

				// The stock alert is shown with whatever was collected, which is empty when no
				// cost was a stock trade value.
				ShowOutOfStockPopup(itemInfos, costsStatus, evt.CommandDelegate, costItemInfo);
			}
			else if (result is InsufficientStatsResult)
			{
				var insufficientStat = result as InsufficientStatsResult;

				if (!insufficientStat.StatsCostsStatus.Any())
				{
					Debug.LogWarning("HandleMissingRequirements of InsufficientStatsResult with no costs");
					return;
				}

				// Only the first stat cost picks the popup, and any further stat costs are
				// ignored.
				var cost = insufficientStat.StatsCostsStatus.First();
				if (!(cost.TradeValue is UserStatTradeValue))
				{
					Debug.LogWarning("cost.TradeValue is not UserStatTradeValue");
					return;
				}
				var value = cost.TradeValue as UserStatTradeValue;

				// The postponed command is cancelled before the gem popup opens, yet the same
				// delegate is still handed to the popup and to any later purchase.
				OnCancelBuy(evt.CommandDelegate);
				ShowGetMorePopup(value.Unit, evt.CommandDelegate);
			}
			else if (result is InsufficientGridSpaceResult)
			{
				// no alert for missing grid space
			}
			else
			{
				OnCancelBuy(evt.CommandDelegate);
			}
		}

		private void HandleFullStock(object obj, FullStockEventArgs evt) 
		{
			var result = evt.CanDoItResult;

			if (result is InsufficientStorageResult)
			{
				// A storage group that already has a building raises a full-storage event. A group
				// with no building gets the unavailable popup for its first storage code.
				var storageGroup = (result as InsufficientStorageResult).Storage;
				var storageItem = StockFacade.GetStorageItem(storageGroup);
				if (storageItem != null)
				{
					ShowFullStorageAlertPopup(storageItem);
				}
				else
				{
					int firstStorageCode = StockFacade.GetFirstStorageItemCode(storageGroup);
					ShowStorageUnavailableAlertPopup(firstStorageCode);
				}
			}
		}

		/// <summary>
		/// The popup's buy button executes the postponed command, and its cancel button cancels it.
		/// </summary>
		private void ShowOutOfConstructorPopup(ItemTradeValueInfo itemInfo, AbstractPostponementCommandDelegate commandDelegate, int constructorCode)
		{
				var popup = PopupManager.Create<ConstructorAlertPopup>("Alerts/ConstructorAlert");
				popup.AlertType = "MissingBuilder";
				popup.OnCancel = OnCancelBuy;
				popup.OnBuy = OnBuyConstrutor;

				popup.SetPostponementDelegate(commandDelegate);

				PopupManager.Show(popup, PopupShowOption.OnTop);
		}

		private void ShowOutOfStockPopup(List<ItemInfo> itemInfos, List<CostStatus> stockCostsStatus,
												   AbstractPostponementCommandDelegate commandDelegate, List<ItemInfo> costItemInfo)
		{
			var popup = PopupManager.Create<StockAlertPopup>("Alerts/StockAlert");
			popup.OnBuy = OnBuyStock;
			popup.OnCancel = OnCancelBuy;
			// The popup gets the shortfall info, the full cost status list and the purchase
			// prices, as built by HandleMissingRequirements.
			popup.SetMissingResources(itemInfos, stockCostsStatus, costItemInfo);

			popup.SetPostponementDelegate(commandDelegate);

			PopupManager.Show(popup, PopupShowOption.Over);
		}

		private void ShowOutOfMagatamasPopup(AbstractPostponementCommandDelegate commandDelegate)
		{
			// This popup has no buy or cancel callback, so the command is cancelled here before
			// the message shows.
			commandDelegate.NotExecute();

			var popup = PopupManager.Create<MessagePopup>("MessagePopup");
            popup.MessageId = "NotEnoughMagatamas";
			PopupManager.Show(popup, PopupShowOption.Over);
		}

		private void OnBuyConstrutor(AbstractPostponementCommandDelegate commandDelegate)
		{
			commandDelegate.Execute();
		}

		private void OnBuyStock(List<CostStatus> stockCostsStatus, AbstractPostponementCommandDelegate commandDelegate)
		{
			commandDelegate.Execute();
		}

		private void OnCancelBuy(AbstractPostponementCommandDelegate commandDelegate)
		{
			commandDelegate.NotExecute();
		}
		
		private void ShowGetMorePopup(IStatUnit unit, AbstractPostponementCommandDelegate commandDelegate)
		{
			// The products may not be ready yet. result.Data is passed as it is, and a null list
			// makes OpenPopup keep the popup so it can be filled later.
			var result = BillingFacade.GetGemsProducts();
			if (!result.Success)
			{
				this.Result = result;
			}

			OpenPopup("GetMoreDiamonds", "Gems", result.Data, commandDelegate);
		}

		private void OpenPopup(string popupName, string localizationID, IList<IBillingProduct> dataProvider, AbstractPostponementCommandDelegate commandDelegate)
		{
			var popup = PopupManager.Create<BuyStatsPopup>(popupName);
			popup.LocalizationID = localizationID;
			popup.DataProvider = dataProvider;
			popup.OnApplyWithPostponement = HandleBuyStats;

			popup.SetPostponementDelegate(commandDelegate);

			PopupManager.Show(popup, PopupShowOption.OnTop);

			// A popup without products is remembered, so the coroutine below can give it the list
			// once the pending result is done.
			if (dataProvider == null)
			{
				this.Popup = popup;
			}

			// The coroutine starts even when products were present. With no popup remembered, it
			// ends on its first step.
			CoroutineRunner coroutineRunner = Context.Instance.GetObject<CoroutineRunner>("coroutineRunner");
			coroutineRunner.Execute(CheckBillingFacderesult());
		}

		/// <summary>
		/// While a popup waits, waits for the result, then gives the products to the popup and clears
		/// both; with no popup waiting it ends at once.
		/// </summary>
		IEnumerator CheckBillingFacderesult()
		{
			while (Popup != null && !Result.IsDone)
			{
				yield return null;
			}
			if (Popup != null)
			{
				// Clearing both fields ends the hand-off, so the next gem popup starts fresh.
				Popup.DataProvider = (List<IBillingProduct>)Result.Data;
				Result = null;
				Popup = null;
			}
		}

		/// <summary>
		/// Buys the chosen product. WaitBuyProduct then executes the postponed command on success
		/// or cancels it on failure.
		/// </summary>
		public void HandleBuyStats(IBillingProduct obj, AbstractPostponementCommandDelegate commandDelegate)
		{
			var result = BillingFacade.BuyProduct(obj);
			CoroutineRunner.Execute(WaitBuyProduct(result, commandDelegate));
		}

		IEnumerator WaitBuyProduct(AsyncResult<BillingOrder> result, AbstractPostponementCommandDelegate commandDelegate)
		{
			// Polls once per frame until the purchase completes.
			while (!result.IsDone)
			{
				yield return null;
			}

			if (result.Success)
			{
				commandDelegate.Execute();
			}
			else
			{
				commandDelegate.NotExecute();
			}
		}
	}
}
