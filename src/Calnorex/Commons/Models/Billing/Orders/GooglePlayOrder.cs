/*
 * Carries a Google Play purchase as an order id, a product id, the raw purchase data and its
 * signature. No billing product object is attached.
 */
using Calnorex.Commons.Models.Billing.Products;

namespace Calnorex.Commons.Models.Billing.Orders {
	public class GooglePlayOrder : IMarketOrder{

		public string OrderId { get; private set; }

		public string ProductId { get; private set; }
		
		public IBillingProduct Product { get { return null;} }
		
		/// <summary>
		/// Data and Signature are stored exactly as given, and nothing in this class checks them.
		/// </summary>
		public string Data { get; private set; }

		public string Signature { get; private set; }

		public PaymentMethod PaymentMethod {
			get {
				return PaymentMethod.GooglePlay;
			}
		}

		public GooglePlayOrder(string orderId, string productId, string data, string signature) {
			this.OrderId = orderId;
			this.ProductId = productId;
			this.Data = data;
			this.Signature = signature;
		}

	}

}
