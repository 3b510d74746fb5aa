/*
 * Holds a Facebook store order as an order id plus the product it buys. The product id is read
 * from that product, so a null product makes ProductId throw.
 */
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;

namespace Calnorex.Commons.Models.Billing.Orders {
	public class FacebookStoreOrder : IMarketOrder{

		/// <summary>
		/// PayMethod returns the same value as PaymentMethod.
		/// </summary>
		public PaymentMethod PayMethod { get {return PaymentMethod.Facebook;} }

		public string OrderId { get; private set; }

		public IBillingProduct Product { get; private set; }

		public string ProductId { get { return this.Product.Id; } }

		public PaymentMethod PaymentMethod 
		{
			get 
			{
				return PaymentMethod.Facebook;
			}
		}
		
		public FacebookStoreOrder(string orderId, IBillingProduct product)
		{
			this.OrderId = orderId;
			this.Product = product;
		}
	}

}
