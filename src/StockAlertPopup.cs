/*
 * Warns that stock is short and offers to pay for it instead: SetMissingResources stores the
 * missing items, their cost statuses and the total price, and Init shows the price icon and amount
 * and builds one grid row per missing item. Buying passes the cost statuses and the postponement
 * delegate to OnBuy; cancelling, by button or background click, passes the delegate to OnCancel.
 * Both callbacks must be set before the player can press anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

public class StockAlertPopup : GamePopup {

		public UISprite CostIcon;
		public UIGrid ResourcesGrid;
		private List<ItemInfo> missingResources;
		public Action<List<CostStatus>, AbstractPostponementCommandDelegate> OnBuy { private get; set; }
		public Action<AbstractPostponementCommandDelegate> OnCancel { private get; set; }
		private ItemInfo costItemInfo;
		private int costQuantity;
		private List<CostStatus> stockCostsStatus;
		private AbstractPostponementCommandDelegate commandDelegate;

		public StockAlertPopup() {
				BlockScreen = true;
				CloseButtonEnabled = false;
				CloseOnBackgroundClick = false;
		}

		protected override bool CloseOnCameraInput {
				get {
						return true;
				}
		}

		public void SetMissingResources(List<ItemInfo> missingItemInfoList, List<CostStatus> stockCostsStatus, List<ItemInfo> costItemInfoList) {
				this.missingResources = missingItemInfoList;
				this.stockCostsStatus = stockCostsStatus;
				// The icon comes from the first cost entry, so the list must not be empty; the
				// quantities of all entries are summed, e.g. 3 and 5 give a shown cost of 8.
				// costQuantity is not reset here, so a second call adds onto the earlier total.
				this.costItemInfo = costItemInfoList[0];
				foreach (ItemInfo itemInfo in costItemInfoList) {
						this.costQuantity += itemInfo.quantity;
				}
		}

		public void SetPostponementDelegate(AbstractPostponementCommandDelegate commandDelegate) {
				this.commandDelegate = commandDelegate;
		}

		public void BuyPressed() {
				this.OnBuy(this.stockCostsStatus, commandDelegate);
				Close();
		}

		public override void ClosePressed() {
				this.OnCancel(commandDelegate);
				Close();
		}

		protected override void HandleOnBackgroundClick() {
				base.HandleOnBackgroundClick();
				this.OnCancel(commandDelegate);
		}

		protected override void Init() {
				base.Init();
				NGUIUtils.ChangeSprite(CostIcon, costItemInfo.atlasName, costItemInfo.iconName, true);
				SetReplaceValue("cost", this.costQuantity.ToString());
				RefreshLocalization();
				RefreshResourcesGrid();
		}


		private void RefreshResourcesGrid() {
				NGUIUtils.ClearGrid(this.ResourcesGrid);
				foreach (ItemInfo missingResource in missingResources) {
						GameObject container = GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>(@"Popups/Alerts/StockAlertResource"));
						UnityUtils.AttachToParent(container.transform, ResourcesGrid.transform);

						UISprite iconSprite = UnityUtils.GetComponentByName<UISprite>(container, "iconSize/icon");
						NGUIUtils.ChangeSprite(iconSprite, missingResource.atlasName, missingResource.iconName);
						int currentQuantity = 0;
						int requiredQuantity = 0;

						// For trade-value items the row shows current stock and the total needed,
						// which is current plus missing: holding 4 with 6 missing shows 4 and 10.
						// Other items show 0 for both.
						if (missingResource is ItemTradeValueInfo) {
								currentQuantity = Context.Instance.GetObject<StockFacade>(ObjectsIDS.stockFacade).GetQuantity((missingResource as ItemTradeValueInfo).code);
								requiredQuantity = missingResource.quantity + currentQuantity;
						}

						Dictionary<string, object> replaceObj = new Dictionary<string, object>() {
								{
										"currentQuantity", currentQuantity
								}, {
										"requiredQuantity", requiredQuantity
								}
						};

						UnityUtils.GetComponentInChildren<LocaleFiller>(container).Refresh(replaceObj);
				}
				// Repositions once after every row is attached, so the grid lays them all out
				// together.
				ResourcesGrid.Reposition();
		}
}
