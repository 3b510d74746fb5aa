/*
 * Pairs a market order with its order id, billing product and an integer status. All four are set
 * in the constructor, and only this class or a derived one can change them.
 */
using Calnorex.Commons.Models.Billing.Products;
using UnityEngine;

namespace Calnorex.Commons.Models.Billing.Orders {
	public class BillingOrder {

		public IMarketOrder Order { get; protected set; }
		
		public string OrderId { get; protected set; }

		public IBillingProduct Product { get; protected set; }
		
		public int Status { get; protected set; }
		
		/// <summary>
		/// Status defaults to 0 when it is not given.
		/// </summary>
		public BillingOrder(string orderId, IMarketOrder order, IBillingProduct product): this(orderId, order, product, 0){}
		
		public BillingOrder(string orderId, IMarketOrder order, IBillingProduct product, int status)
		{
			this.OrderId = orderId;
			this.Order = order;
			this.Product = product;
			this.Status = status;
		}

	}
	
}
