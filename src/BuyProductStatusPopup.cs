/*
 * Shows the status of a purchase, either of a billing product or of a plain reward, and plays the
 * reward effect after closing. Setup picks the icon and text from Product first and from Reward
 * second. Shown closes the popup 1.5 seconds after its first call, once the order result is done
 * or when a reward is set. AfterClose asks the effects manager to show what was gained, when the
 * order succeeded or when a reward was given.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;

public class BuyProductStatusPopup : GamePopup {
  /// <summary>
  /// Negative until Shown first runs. After that it holds the time of that first call, so later
  /// calls can measure the 1.5 second minimum display.
  /// </summary>
  private float ShownTime = -1;

  public BuyProductStatusPopup() {
    BlockScreen = true;
    LayerType = PopupLayerType.UI_2D;
    CloseOnBackgroundClick = false;
    CloseButtonEnabled = false;
  }

  public AsyncResult<BillingOrder> BuyProductResult { get; set; }

  public IBillingProduct Product { get; set; }

  public Calnorex.Commons.Facades.Items.ItemInfo Reward { get; set; }

  public override IEnumerator Setup() {
    UISprite spriteIcon = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "productHolder/icon");
    if (spriteIcon != null) {
      if (Product != null) {
        if (!string.IsNullOrEmpty(Product.IconName)) {
          spriteIcon.spriteName = Product.IconName;
          spriteIcon.MakePixelPerfect();
        } else {
          spriteIcon.gameObject.SetActive(false);
        }
      } else if (Reward != null) {
        spriteIcon.spriteName = "gemPack02";
        spriteIcon.MakePixelPerfect();
      } else {
        spriteIcon.gameObject.SetActive(false);
      }
    }
    if (Product != null) {
      string productName = Product.Type;
      // For "prod" products the shown name comes from the view definition of the reward's first
      // code, not from the product type.
      if (Product.Type == "prod") {
        int viewCode = (Product.Reward as ItemInteractTradeValue).Codes[0];
        ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        ViewDefinition viewDefinition = viewSettings.GetViewDefinition(viewCode);
        productName = viewDefinition.Name;
      }
      var dict = new System.Collections.Generic.Dictionary<string, object>();
      dict.Add("productAmount", Product.Amount);
      dict.Add("productName", productName);
      RefreshLocalization(dict);
    } else if (Reward != null) {
      var dict = new System.Collections.Generic.Dictionary<string, object>();
      dict.Add("productAmount", Reward.quantity);
      dict.Add("productName", "coins");
      RefreshLocalization(dict);
    }
    yield break;
  }

  protected override void Shown() {
    if (ShownTime < 0) {
      ShownTime = Time.time;
    }
    // With an order result, the popup waits both for the order to finish and for 1.5 seconds; a
    // reward alone needs only the delay. Neither case can close the popup on the first call, since
    // ShownTime was only just set.
    if (BuyProductResult != null && BuyProductResult.IsDone && (Time.time - ShownTime) > 1.5f) {
      Close();
    } else if (Reward != null && (Time.time - ShownTime) > 1.5f) {
      Close();
    }
    base.Shown();
  }

  protected override void AfterClose() {
    base.AfterClose();
    // Effects for a purchase are shown only when the order succeeded. A failed order that also has
    // a Reward set falls through to the reward branch below.
    if (BuyProductResult != null && BuyProductResult.Success) {
      EffectsManager em = Context.Instance.GetObject<EffectsManager>("effectsManager");
      GameItemFacade itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
      if (Product.Reward != null) {
        var itemInfos = ((Calnorex.Commons.Facades.Items.ItemFacade)itemFacade).GetRewardsItemInfos(Product.Reward).ToArray();
        if (itemInfos != null && itemInfos.Length > 0) {
          if (em != null) {
            em.ShowRewards(Vector3.zero, itemInfos);
          } else {
            log.Debug("EffectsManager is null.");
          }
        } else {
          log.Debug("No itemInfo");
        }
      } else {
        log.Debug("Product has not reward.");
      }
    }
    else if (Reward != null) {
      EffectsManager em = Context.Instance.GetObject<EffectsManager>("effectsManager");
      if (em != null) {
        em.ShowRewards(Vector3.zero, new Calnorex.Commons.Facades.Items.ItemInfo[] { Reward });
      } else {
        log.Debug("EffectsManager is null.");
      }
    }
  }
}
