// Stands in for the device's store (Google Play, the App Store): no store is reached. It answers
// every purchase unpaid, unless a test's own call sets Pays.
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Billing.Adapters
{
	/// <summary>
	/// The store of the device, as the game's fake store: a purchase is an order of its own.
	/// </summary>
	public class FakeStoreAdapter : BaseBillingAdapter
	{
		public const string UnpaidError = "unpaid";

		private int orders;

		/// <summary>
		/// Whether the store takes the payments; false unless a test sets it.
		/// </summary>
		public bool Pays { get; set; }

		public override AsyncResult<bool> InitProducts (IList<IBillingProduct> products)
		{
			return new AsyncResult<bool> (true);
		}

		public override AsyncResult<IMarketOrder> BuyMarketProduct (IBillingProduct product)
		{
			if (!Pays) {
				log.InfoFormat ("BuyMarketProduct {0}: not paid", product.Id);
				return new AsyncResult<IMarketOrder> (UnpaidError, "The store did not take the payment");
			}
			return new AsyncResult<IMarketOrder> (new FakeStoreOrder ("fake-" + (++orders), product.Id));
		}

		public override AsyncResult<BillingOrder> NotifyPayments (IMarketOrder marketOrder, IBillingProduct product)
		{
			return new AsyncResult<BillingOrder> (new BillingOrder (marketOrder.OrderId, marketOrder, product));
		}

		public override AsyncResult<bool> Consume (BillingOrder billingOrder)
		{
			return new AsyncResult<bool> (true);
		}

		public override bool HandlesMarketError ()
		{
			return false;
		}

		public override bool HandlesPaymentsError ()
		{
			return false;
		}
	}
}
