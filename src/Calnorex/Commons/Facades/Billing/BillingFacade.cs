/*
 * Lists the products on sale and runs their purchase as coroutines on the CoroutineRunner, each
 * filling an AsyncResult that the caller polls. Each asynchronous service step is awaited by
 * yielding every frame until IsDone. Its Success then decides whether to go on or to copy its
 * error code and message into the caller's result. A purchase goes store, payment notice, order
 * processing, consume, and only the first two can fail it.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Services.Billing;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Facades.Billing
{
	/// <summary>
	/// The products on sale and their purchase: bought in the store, paid, given and consumed,
	/// in that order; the purchase fails at the first step that does.
	/// </summary>
	public class BillingFacade : BaseFacade
	{
		protected IBillingService BillingService { get; set; }

		protected CoroutineRunner CoroutineRunner { get; set; }

		public Promotion GetPromotion ()
		{
			return BillingService.GetPromotion ();
		}

		/// <summary>
		/// The products of the promotion.
		/// </summary>
		public AsyncResult<IList<IBillingProduct>> GetPromoProducts ()
		{
			return GetProducts (product => product.IsPromo);
		}

		/// <summary>
		/// Done once the product is given; failed when the store or the payment refuses it.
		/// </summary>
		public AsyncResult<BillingOrder> BuyProduct (IBillingProduct product)
		{
			var result = new AsyncResult<BillingOrder> ();
			// The result is handed back at once and may not be done yet; the coroutine fills it
			// later.
			CoroutineRunner.Execute (Buy (product, result));
			return result;
		}

		protected AsyncResult<IList<IBillingProduct>> GetProducts (System.Predicate<IBillingProduct> match)
		{
			var result = new AsyncResult<IList<IBillingProduct>> ();
			CoroutineRunner.Execute (WaitProducts (match, result));
			return result;
		}

		private IEnumerator WaitProducts (System.Predicate<IBillingProduct> match, AsyncResult<IList<IBillingProduct>> result)
		{
			AsyncResult<IList<IBillingProduct>> products = BillingService.GetProducts ();
			while (!products.IsDone) {
				yield return null;
			}
			if (!products.Success) {
				result.SetError (products.ErrorCode, products.ErrorMessage);
				yield break;
			}
			// FindAll builds a new list from a copy of the service's products. For example, of
			// five products with two promos, it holds those two in the service's order.
			result.FillData (new List<IBillingProduct> (products.Data).FindAll (match));
		}

		private IEnumerator Buy (IBillingProduct product, AsyncResult<BillingOrder> result)
		{
			AsyncResult<IMarketOrder> market = BillingService.BuyMarketProduct (product);
			while (!market.IsDone) {
				yield return null;
			}
			if (!market.Success) {
				log.WarnFormat ("Product {0} not bought: {1}", product.Id, market.ErrorMessage);
				result.SetError (market.ErrorCode, market.ErrorMessage);
				yield break;
			}
			// The store's order and the product go to the payment notice; if it fails, the failure
			// is logged and the purchase ends before anything is given.
			AsyncResult<BillingOrder> order = BillingService.NotifyPayments (market.Data, product);
			while (!order.IsDone) {
				yield return null;
			}
			if (!order.Success) {
				log.WarnFormat ("Product {0} not paid: {1}", product.Id, order.ErrorMessage);
				result.SetError (order.ErrorCode, order.ErrorMessage);
				yield break;
			}
			// The order is processed only after payment succeeds and before consume. Consume's
			// outcome is waited for but not checked, so the result is filled with the order either
			// way.
			BillingService.ProcessOrder (order.Data);
			AsyncResult<bool> consumed = BillingService.Consume (order.Data);
			while (!consumed.IsDone) {
				yield return null;
			}
			result.FillData (order.Data);
		}
	}
}
