/*
 * A purchasable product with current and original amounts and prices in cents, plus currency,
 * display fields and a promo flag. It also carries a payment method, an original product and a
 * trade reward.
 */
#region

using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Billing.Products
{
    public interface IBillingProduct
    {
        string Id { get; }

        string Type { get; }

        int Amount { get; }

        int OriginalAmount { get; }

        string Currency { get; }

        double PriceInCents { get; }

        double OriginalPriceInCents { get; }

        string FormattedPrice { get; set; }

        bool IsPromo { get; }

        string IconName { get; set; }

        string AtlasName { get; }

        PaymentMethod PaymentMethod { get; }

        /// <summary>
        /// Refers to another product of this same interface type.
        /// </summary>
        IBillingProduct OriginalProduct { get; }

        ITradeValue Reward { get; }
    }
}
