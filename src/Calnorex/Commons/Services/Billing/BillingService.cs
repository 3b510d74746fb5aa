using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Billing;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Services.Billing.Adapters;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Services.Billing
{
	/// <summary>
	/// The products the player can buy, read from "Data/billing-products" (each with its id, the
	/// stat or item it is for, amount, currency and price in cents; a promotion's product names
	/// the product it discounts), and their purchase through the adapter of their payment
	/// method: the device's store, or the payments server for PINs. A "promotion" there, with
	/// its name and hours, is the promotion running when none is.
	/// </summary>
	public abstract class BillingService : IBillingService
	{
		public const string ProductsPath = "Data/billing-products";

		protected readonly ILog log;

		private AsyncResult<IList<IBillingProduct>> products;

		protected BillingService ()
		{
			log = LogManager.GetLogger (GetType ());
		}

		protected IPaymentTransactionDao PaymentTransactionDao { get; set; }

		protected IPromotionDao PromotionDao { get; set; }

		protected ITradeService TradeService { get; set; }

		/// <summary>
		/// The adapter of the device's store.
		/// </summary>
		protected IBillingAdapter StoreAdapter { get; set; }

		protected IBillingAdapter CalnorexPinAdapter { get; set; }

		#region Transactions

		public PaymentTransaction FindTransaction (string orderId, string productCode, PaymentMethod paymentMethod)
		{
			return PaymentTransactionDao.Find (orderId, productCode, paymentMethod);
		}

		public void CreateTransaction (PaymentTransaction transaction)
		{
			PaymentTransactionDao.Insert (transaction);
		}

		public void UpdateTransaction (PaymentTransaction transaction)
		{
			PaymentTransactionDao.Update (transaction);
		}

		#endregion

		#region Products

		public Promotion GetPromotion ()
		{
			GetProducts ();
			return PromotionDao.Get ();
		}

		public void SetPromotion (Promotion promotion)
		{
			PromotionDao.Set (promotion);
		}

		/// <summary>
		/// Read once; the store is told of them before they are handed out.
		/// </summary>
		public AsyncResult<IList<IBillingProduct>> GetProducts ()
		{
			if (products == null) {
				products = new AsyncResult<IList<IBillingProduct>> ();
				IList<IBillingProduct> read = ReadProducts ();
				StoreAdapter.InitProducts (read);
				products.FillData (read);
			}
			return products;
		}

		public AsyncResult<IBillingProduct> GetProductById (string productId)
		{
			foreach (IBillingProduct product in GetProducts ().Data) {
				if (product.Id == productId) {
					return new AsyncResult<IBillingProduct> (product);
				}
			}
			return new AsyncResult<IBillingProduct> ("product", "Unknown product " + productId);
		}

		/// <summary>
		/// The product of the store entry, shown as the game shows its products.
		/// </summary>
		protected abstract IBillingProduct GetProduct (string name, string type, int amount, string currency, int priceInCents,
			bool isPromo, PaymentMethod paymentMethod, IBillingProduct originalProduct);

		private IList<IBillingProduct> ReadProducts ()
		{
			var read = new List<IBillingProduct> ();
			TextAsset asset = Resources.Load<TextAsset> (ProductsPath);
			if (asset == null) {
				log.WarnFormat ("No products in {0}", ProductsPath);
				return read;
			}
			JSONObject catalog = JSONObject.Parse (asset.text);
			var byId = new Dictionary<string, IBillingProduct> ();
			foreach (JSONValue entry in catalog.GetArray ("products")) {
				JSONObject json = entry.Obj;
				string original = json.GetString ("promo");
				IBillingProduct product = GetProduct (json.GetString ("id"), json.GetString ("type"), json.GetInteger ("amount"), json.GetString ("currency"),
					json.GetInteger ("priceInCents"), original != null, PaymentMethod.Native, original != null ? byId[original] : null);
				byId[product.Id] = product;
				read.Add (product);
			}
			JSONObject promotion = catalog.GetObject ("promotion");
			if (promotion != null && PromotionDao.Get () == null) {
				PromotionDao.Set (new Promotion (promotion.GetString ("name"), DateTimeHelper.Current ().AddHours (promotion.GetInteger ("hours"))));
			}
			return read;
		}

		#endregion

		#region Purchase

		public AsyncResult<IMarketOrder> BuyMarketProduct (IBillingProduct product)
		{
			return GetAdapter (product.PaymentMethod).BuyMarketProduct (product);
		}

		public AsyncResult<BillingOrder> NotifyPayments (IMarketOrder marketOrder, IBillingProduct product)
		{
			return GetAdapter (marketOrder.PaymentMethod).NotifyPayments (marketOrder, product);
		}

		/// <summary>
		/// Gives what the order's product gives, once: a transaction already paid is not given
		/// again.
		/// </summary>
		public void ProcessOrder (BillingOrder order)
		{
			PaymentMethod method = order.Order.PaymentMethod;
			PaymentTransaction transaction = FindTransaction (order.OrderId, order.Product.Id, method);
			if (transaction == null) {
				transaction = new PaymentTransaction (order.OrderId, order.Product.Id, method) { ChargedOn = DateTimeHelper.Current () };
				CreateTransaction (transaction);
			}
			if (transaction.PayedOn.HasValue) {
				log.WarnFormat ("Order {0} already processed", order.OrderId);
				return;
			}
			if (order.Product.Reward != null) {
				TradeService.ProcessReward (order.Product.Reward, new BasicOperationContext ());
			}
			transaction.PayedOn = DateTimeHelper.Current ();
			UpdateTransaction (transaction);
		}

		public AsyncResult<bool> Consume (BillingOrder billingOrder)
		{
			return GetAdapter (billingOrder.Order.PaymentMethod).Consume (billingOrder);
		}

		public bool HandlesMarketError (PaymentMethod paymentMethod)
		{
			return GetAdapter (paymentMethod).HandlesMarketError ();
		}

		public bool HandlesPaymentsError (PaymentMethod paymentMethod)
		{
			return GetAdapter (paymentMethod).HandlesPaymentsError ();
		}

		/// <summary>
		/// PINs go to the payments server; everything else to the device's store.
		/// </summary>
		private IBillingAdapter GetAdapter (PaymentMethod paymentMethod)
		{
			return paymentMethod == PaymentMethod.CalnorexPin ? CalnorexPinAdapter : StoreAdapter;
		}

		#endregion
	}
}
