/*
 * Market order identified by an order id, with its product id, product object and payment method.
 */
namespace Calnorex.Commons.Models.Billing.Orders
{
    public interface IMarketOrder
    {
        string OrderId { get; }

        string ProductId { get; }

        Products.IBillingProduct Product { get; }

        PaymentMethod PaymentMethod { get; }
    }
}
