/*
 * Card for one purchasable currency pack. Setting Data stores the product and refreshes the card
 * at once. Refresh fills the size, base quantity, price, pack type and bonus texts and sets both
 * icons. The buy button passes the product to OnApply.
 */
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Popups {
  public class BuyStatsCard : Actor {

    protected IBillingProduct data;

    public override bool RequiresContext {
      get { return false; }
    }

    public System.Action<IBillingProduct> OnApply { private get; set; }

    public string IconName { get; set; }
    public int Size { protected get; set; }
    public int PlusReward { protected get; set; }

    public IBillingProduct Data {
      private get { return data; }
      // Refreshes at once with whatever Size, PlusReward and IconName hold at that moment, so
      // callers that set those afterwards must call Refresh again.
      set {
        this.data = value;
        this.Refresh();
      }
    }

    protected override void Init() {
      base.Init();
      // The Bonus label is shown only when PlusReward is above zero at Init time.
      UnityUtils.GetComponentByName<UILabel>(gameObject, "Bonus").gameObject.SetActive(PlusReward > 0);
    }

    public virtual void Refresh() {
      // The quantity shown leaves out the bonus: Amount 550 with PlusReward 50 shows 500 plus 50.
      System.Collections.Generic.Dictionary<string, object> localeParams = new System.Collections.Generic.Dictionary<string, object> {
        { "size", Size },
        { "quantity", data.Amount - PlusReward },
        { "Price", data.FormattedPrice },
        { "pack", data.Type },
        { "plusAmount", PlusReward }
      };
      LocaleFiller localeFiller = GetComponent<LocaleFiller>();
      localeFiller.Refresh(localeParams);
      this.SetupPacketIcon();
      this.SetupRewardIcon();
    }

    protected void SetupPacketIcon() {
      UISprite packetIcon = UnityUtils.GetComponentByName<UISprite>(gameObject, "iconBig/icon");
      packetIcon.atlas = NGUIUtils.FindAtlas(data.AtlasName);
      packetIcon.spriteName = IconName;
    }

    protected void SetupRewardIcon() {
      // The cast requires Data to be the game's BillingProduct, whose CurrencyIcon names a sprite
      // in the icons atlas.
      Models.Billing.Products.BillingProduct product = (Models.Billing.Products.BillingProduct)data;
      UISprite rewardIcon = UnityUtils.GetComponentByName<UISprite>(gameObject, "iconSmall/icon");
      rewardIcon.atlas = NGUIUtils.FindAtlas("icons");
      rewardIcon.spriteName = product.CurrencyIcon;
    }

    public void OnClickBuy() {
      OnApply(data);
    }
  }
}
