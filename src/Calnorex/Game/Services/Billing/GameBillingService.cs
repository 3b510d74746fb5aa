/*
 * Builds the product objects that the base billing service requests through its GetProduct
 * override. It copies the given fields onto a new BillingProduct and adds display data: a fixed
 * atlas name, an empty icon name, a currency icon chosen from the product type, and a formatted
 * price string.
 */
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Services.Billing;
using Calnorex.Game.Models.Billing.Products;

namespace Calnorex.Game.Services.Billing
{
    /// <summary>
    /// Extends <see cref="BillingService"/> to provide currency icons to be displayed in the billing menu.
    /// </summary>
    public class GameBillingService : BillingService
    {
        #region IBillingService methods

        protected override IBillingProduct GetProduct(string name, string type, int amount, string currency, int priceInCents,
            bool isPromo, PaymentMethod paymentMethod, IBillingProduct originalProduct)
        {
            BillingProduct product = new BillingProduct();
            product.Id = name;
            product.Type = type;
            product.Amount = amount;
            product.Currency = currency;
            product.PriceInCents = priceInCents;
            product.IsPromo = isPromo;
            product.PaymentMethod = paymentMethod;
            product.OriginalProduct = originalProduct;
            product.AtlasName = GetAtlasName(name);
            product.IconName = string.Empty;
            product.CurrencyIcon = GetCurrencyIcon(type);
            // The price is written as the currency code and then cents divided by 100 with two
            // decimals, so currency "USD" and 499 cents give "USD 4.99". The decimal separator
            // follows the current culture.
            product.FormattedPrice = string.Format("{0} {1:0.00}", currency, priceInCents/100.0);
            return product;
        }

        #endregion

        #region Helper methods

        private string GetAtlasName(string name)
        {
            return "buyDiamonds";
        }

        private string GetCurrencyIcon(string type)
        {
            // Any type other than the two listed, including null, falls to the default case and
            // returns null, so such products have no currency icon.
            switch (type)
            {
                case "coins":
                    return "gemIcon";
                case "credits":
                    return "divineGemIcon";
                default:
                    return null;
            }
        }

        #endregion
    }
}
