/*
 * Billing service covering payment transactions (find, create, update), the current promotion, and
 * product listing and lookup by id. It uses the same market-order to billing-order chain as the
 * billing adapter, with ProcessOrder and Consume taking the resulting billing order. Its
 * error-handling queries take a payment method.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Billing
{
    public interface IBillingService
    {
        /// <summary>
        /// A transaction is located by order id, product code and payment method together.
        /// </summary>
        PaymentTransaction FindTransaction(string orderId, string productCode, PaymentMethod paymentMethod);

        void CreateTransaction (PaymentTransaction transaction);

        void UpdateTransaction(PaymentTransaction transaction);

        Promotion GetPromotion();

        void SetPromotion(Promotion promotion); 

        AsyncResult<IList<IBillingProduct>> GetProducts();

        AsyncResult<IBillingProduct> GetProductById(string productId);

        AsyncResult<IMarketOrder> BuyMarketProduct(IBillingProduct product);

        AsyncResult<BillingOrder> NotifyPayments(IMarketOrder marketOrder, IBillingProduct product);

        void ProcessOrder(BillingOrder order);

        AsyncResult<bool> Consume(BillingOrder billingOrder);

        bool HandlesMarketError(PaymentMethod paymentMethod);

        bool HandlesPaymentsError(PaymentMethod paymentMethod);
    }
}
