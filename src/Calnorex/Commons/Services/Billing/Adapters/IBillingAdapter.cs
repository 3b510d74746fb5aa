/*
 * Billing adapter whose result types chain into each other: BuyMarketProduct yields a market
 * order, NotifyPayments turns that order and its product into a billing order, and Consume takes
 * that billing order. Two flags report whether it handles market or payment errors.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Billing.Adapters
{
    public interface IBillingAdapter
    {
        AsyncResult<bool> InitProducts (IList<IBillingProduct> products);
        AsyncResult<IMarketOrder> BuyMarketProduct(IBillingProduct product);
        AsyncResult<BillingOrder> NotifyPayments(IMarketOrder marketOrder, IBillingProduct product);
        AsyncResult<bool> Consume(BillingOrder billingOrder);
        bool HandlesMarketError();
        bool HandlesPaymentsError();
    }
}
