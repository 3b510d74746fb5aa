using System.Collections.Generic;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils.Threading;
using log4net;

namespace Calnorex.Commons.Services.Billing.Adapters
{
	/// <summary>
	/// Base of the adapters of the stores, with what they share: a log, a coroutine runner for
	/// what they wait on, and the statuses that mean a payment went through.
	/// </summary>
	public abstract class BaseBillingAdapter : IBillingAdapter
	{
		protected readonly ILog log;

		protected BaseBillingAdapter ()
		{
			log = LogManager.GetLogger (GetType ());
		}

		/// <summary>
		/// The statuses a payments server answers a payment that went through with.
		/// </summary>
		protected static readonly ICollection<int> SuccessCodes = new HashSet<int> { 200 };

		protected CoroutineRunner CoroutineRunner { get; set; }

		public abstract AsyncResult<bool> InitProducts (IList<IBillingProduct> products);

		public abstract AsyncResult<IMarketOrder> BuyMarketProduct (IBillingProduct product);

		public abstract AsyncResult<BillingOrder> NotifyPayments (IMarketOrder marketOrder, IBillingProduct product);

		public abstract AsyncResult<bool> Consume (BillingOrder billingOrder);

		public abstract bool HandlesMarketError ();

		public abstract bool HandlesPaymentsError ();
	}
}
