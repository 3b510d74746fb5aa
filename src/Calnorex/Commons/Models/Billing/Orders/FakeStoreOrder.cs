/*
 * Stores an order id and a product id under the fake store payment method, with no billing product
 * attached.
 */
using Calnorex.Commons.Models.Billing.Products;

namespace Calnorex.Commons.Models.Billing.Orders {
	public class FakeStoreOrder : IMarketOrder {

		public string OrderId { get; private set; }

		public string ProductId { get; private set; }
		
		/// <summary>
		/// Product is always null here, so callers must use ProductId.
		/// </summary>
		public IBillingProduct Product { get { return null;} }

		public PaymentMethod PaymentMethod {
			get {
				return PaymentMethod.FakeStore;
			}
		}

		public FakeStoreOrder(string orderId, string productId) 
		{
			this.OrderId = orderId;
			this.ProductId = productId;
		}

	}

}
