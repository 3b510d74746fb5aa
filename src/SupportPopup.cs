/*
 * Offers support actions: reloading the application, a contact form, redeeming a pin code through
 * billing, and, outside the production profile, clearing cached bundles. A remote switch decides
 * whether the pin code section or the plain section is shown. A pin is bought as a billing
 * product, a coroutine waits for the result, then a reward popup or an error popup appears and
 * this popup closes.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Applications;
using Calnorex.Commons.Facades.Billing;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Models.Billing.Products;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Items;

public class SupportPopup : GamePopup {

		public GameObject WithCodeContainer;
		public GameObject WithoutCodeContainer;
		public GameObject BtnClearBundles;
		public UILabel BundlesCatchedSize;
		private PopupManager popupManager;
		private IApplicationManager applicationManager;
		private BillingFacade billingFacade;
		private GameItemFacade itemFacade;

		public SupportPopup() {
				LayerType = PopupLayerType.UI_2D;
				BlockScreen = true;
				CloseButtonEnabled = false;
		}

		protected override void Init() {
				base.Init();
				popupManager = Context.Instance.GetObject<PopupManager>(ObjectsIDS.popupManager);
				applicationManager = Context.Instance.GetObject<IApplicationManager>(ObjectsIDS.applicationManager);
				billingFacade = Context.Instance.GetObject<BillingFacade>(ObjectsIDS.billingFacade);
				itemFacade = Context.Instance.GetObject<GameItemFacade>(ObjectsIDS.itemFacade);
				bool hasCode = Context.Instance.GetObject<SwitchService>(ObjectsIDS.switchService).IsEnabled("game.support.enableCode");
				WithCodeContainer.SetActive(hasCode);
				WithoutCodeContainer.SetActive(!hasCode);

				// Any profile other than production shows the clear-bundles button and blanks the
				// size label.
				if (ProfileSettings.CurrentProfile != Profile.Prod) {
						BtnClearBundles.SetActive(true);
						BundlesCatchedSize.text = string.Empty;
				}

				RefreshLocalization();
		}

		public void OnReload() {
				applicationManager.ReloadApplication();
		}

		public void OnClearBundles() {
				// The profile check is repeated here, so the action does nothing in production
				// even if the button is reached.
				if (ProfileSettings.CurrentProfile != Profile.Prod) {
						Debug.Log("Clean all bundles.");
						// Caching.CleanCache empties Unity's asset bundle cache, so the reload
						// that follows starts with nothing cached.
						Caching.CleanCache();
						applicationManager.ReloadApplication();
				}
		}

		#region Contacto

		public void OnContact() {
				Close();
				ContactFormPopup popup = popupManager.Create<ContactFormPopup>("FormPopup");
				popupManager.Show(popup, PopupShowOption.OnTop);
		}

		#endregion

		#region Pin

		private void SetPopupLocked(bool blocked) {
		}

		public void OnSendPin() {
				// The pin is the PinTxt label's text, put unchanged into the product.
				string code = UnityUtils.GetComponentByName<UILabel>(gameObject, @"PinTxt").text;
				AsyncResult<BillingOrder> result = billingFacade.BuyProduct(new CalnorexPinProduct(code));
				StartCoroutine(WaitForPurchase(result));
		}

		private IEnumerator WaitForPurchase(AsyncResult<BillingOrder> result) {
				SetPopupLocked(true);
				// Polls once per frame until the billing result is done.
				while (!result.IsDone) {
						yield return null;
				}
				SetPopupLocked(false);
				if (result.Success) {
						BillingOrder order = result.Data;
						ShowSuccessPopup(order.Product);
				} else {
						GenericConfirmationPopup popup = popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
						// With a connection the failure is shown as an invalid pin with no action;
						// without one the popup is given OnSendPin as its action so the pin can be
						// sent again.
						if (HttpUtil.HasInternet()) {
								popup.SetData(ConfirmationLayout.OneButton, null);
								popup.SetMessageId("InvalidPin");
						} else {
								popup.SetData(ConfirmationLayout.OneButton, OnSendPin);
								popup.SetMessageId("NoConnection");
						}
						popupManager.Show(popup, PopupShowOption.OnTop);
				}
				// Runs after success and failure alike, once the result popup has been shown.
				Close();
		}

		private void ShowSuccessPopup(IBillingProduct product) {
				ITradeValue reward = product.Reward;
				RewardPopup popup = popupManager.Create<RewardPopup>(@"Alerts/RewardPopup");
				// User stat rewards show the delta with the product's own icon; item rewards take
				// the first code, map it through GetTransformItemCodeByCode and use that item's
				// texture path. Other reward types show the popup without data.
				if (reward is UserStatTradeValue) {
						UserStatTradeValue userStat = reward as UserStatTradeValue;
						popup.SetupData(userStat.Delta, product.IconName, product.AtlasName);
				} else if (reward is ItemInteractTradeValue) {
						ItemInteractTradeValue itemInteraction = reward as ItemInteractTradeValue;
						int code = itemFacade.GetTransformItemCodeByCode(itemInteraction.Codes[0]);
						Calnorex.Commons.Models.Views.Definitions.ViewDefinition item = itemFacade.GetViewDefinition(code);
						string iconPath = item.Type.Path + @"Textures/" + item.IconName;
						popup.SetupData(code, iconPath);
				}
				popupManager.Show(popup);
		}

		#endregion
}
