#region

using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Game.Models.Billing.Products
{
    /// <summary>
    /// A product of the store. One of a stat's type (coins, credits) gives Amount of the stat;
    /// an item product ("prod") buys the item of the code Amount, which runs its "purchase"
    /// action. A promotion's product keeps the product it discounts as OriginalProduct.
    /// </summary>
    public class BillingProduct : IBillingProduct
    {
        public const string ItemType = "prod";
        public const string PurchaseAction = "purchase";

        public string Id { get; set; }

        public string Type { get; set; }

        public int Amount { get; set; }

        public int OriginalAmount
        {
            get { return OriginalProduct != null ? OriginalProduct.Amount : Amount; }
        }

        public string Currency { get; set; }

        public double PriceInCents { get; set; }

        public double OriginalPriceInCents
        {
            get { return OriginalProduct != null ? OriginalProduct.PriceInCents : PriceInCents; }
        }

        public string FormattedPrice { get; set; }

        public bool IsPromo { get; set; }

        public string IconName { get; set; }

        public string AtlasName { get; set; }

        public string CurrencyIcon { get; set; }

        public PaymentMethod PaymentMethod { get; set; }

        public IBillingProduct OriginalProduct { get; set; }

        public ITradeValue Reward
        {
            get
            {
                if (Type == ItemType)
                {
                    return new ItemInteractTradeValue(PurchaseAction, 1, new[] { Amount }, 100);
                }
                StatUnit unit = StatUnit.GetByName(Type);
                return unit != null ? new UserStatTradeValue(unit, Amount) : null;
            }
        }
    }

    /// <summary>
    /// What a PIN redeems, as the payments server answers it once the PIN is sent: only the PIN
    /// is known until then.
    /// </summary>
    public class CalnorexPinProduct : BillingProduct
    {
        public CalnorexPinProduct(string pin)
        {
            Id = pin;
            PaymentMethod = PaymentMethod.CalnorexPin;
        }
    }
}
