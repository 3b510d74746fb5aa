/*
 * Promo version of the currency pack card. Refresh fills the base card's text values plus the
 * original price and a discount percentage, then sets the pack and reward icons.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Billing.Products;
using Calnorex.Game.Popups;

public class BuyStatsPromoCard : BuyStatsCard {
  public BuyStatsPromoCard()
    : base() {
    }

  public override void Refresh() {
    // The discount is one minus the ratio of price to original price, scaled to a percent and
    // truncated by the int cast.
    int discount = (int)((1 - (data.PriceInCents / data.OriginalPriceInCents)) * 100);
    System.Collections.Generic.Dictionary<string, object> localeParams = new System.Collections.Generic.Dictionary<string, object> {
        { "size", Size },
        { "quantity", data.Amount - PlusReward },
        { "Price", data.FormattedPrice },
        { "pack", data.Type },
        { "plusAmount", PlusReward },
        { "OriginalPrice", (data.OriginalProduct ?? data).FormattedPrice },
        { "Discount", discount }
      };
    LocaleFiller localeFiller = GetComponent<LocaleFiller>();
    localeFiller.Refresh(localeParams);
    SetupPacketIcon();
    SetupRewardIcon();
  }
}
