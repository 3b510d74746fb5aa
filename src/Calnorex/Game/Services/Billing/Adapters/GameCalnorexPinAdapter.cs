/*
 * Adapts pin-based billing for the game. The hashed data is the product type and id joined by a
 * pipe, and products are built with zero price in USD using the pin payment method.
 */
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Services.Billing.Adapters;
using Calnorex.Game.Models.Billing.Products;

namespace Calnorex.Game.Services.Billing.Adapters
{
    public class GameCalnorexPinAdapter: CalnorexPinAdapter
    {
        #region Implemented methods
        protected override string GetHashedData(string id, string type, int amount)
        {
            // The amount is left out of the hashed data. For type "t" and id "7" the result is
            // "t|7".
            return type + '|' + id;
        }

        protected override IBillingProduct CreateProduct(string id, string type, int amount)
        {
            // The product keeps the given id, type and amount, with a price of zero cents in USD.
            return new BillingProduct
            {
                Id = id,
                Amount = amount,
                Type = type,
                PriceInCents = 0.0,
                Currency = "USD",
                PaymentMethod = PaymentMethod.CalnorexPin
            };
        }
        #endregion
    }
}
