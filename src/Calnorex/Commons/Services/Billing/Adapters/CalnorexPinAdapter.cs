/*
 * Handles payment by pin code. Buying only builds a local order holding the product id, the user's
 * ids and an email. The real check happens in NotifyPayments, which posts the pin and user details
 * to the configured URL. A coroutine waits for the reply, reads the status and product from the
 * JSON, and accepts the product only if an MD5 of a subclass-built string matches the returned
 * signature. Callers get an AsyncResult at once, and the coroutine later fills it with data or an
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Services.Users;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Cryptography;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;

namespace Calnorex.Commons.Services.Billing.Adapters {
	
	public abstract class CalnorexPinAdapter : BaseBillingAdapter {

		/// <summary>
		/// Shared by every order of this adapter and used only for the random suffix of order ids.
		/// </summary>
		protected Random random = new Random();
		
		protected CalnorexPinAdapter() {
		}

		protected IUserService UserService { get; set; }
		protected ISocialService SocialService { get; set; }
	
		/// <summary>
		/// No product list is fetched, so initialisation reports success at once.
		/// </summary>
		public override AsyncResult<bool> InitProducts(IList<IBillingProduct> products) {
			return new AsyncResult<bool>(true);
		}

		public override AsyncResult<IMarketOrder> BuyMarketProduct(IBillingProduct product) {
			User user = UserService.GetUser();
			SocialUser socialUser = SocialService.GetSocialUser();
			// A missing social user or email becomes an empty string, so the order never carries a
			// null email into the notify form.
			IMarketOrder marketOrder = new CalnorexPinOrder(product.Id, user.Id, user.VgnId, (socialUser != null ? socialUser.Email : null) ?? string.Empty);
			return new AsyncResult<IMarketOrder>((IMarketOrder) marketOrder);
		}

		public override AsyncResult<BillingOrder> NotifyPayments(IMarketOrder marketOrder, IBillingProduct product) {
			AsyncResult<BillingOrder> result = new AsyncResult<BillingOrder>();
			// The cast throws InvalidCastException before the coroutine starts if the order was
			// not made by BuyMarketProduct of a CalnorexPinAdapter.
			CoroutineRunner.Execute(WaitAndNotifyPayments(result, (CalnorexPinOrder) marketOrder, product));
			return result;
		}

		protected IEnumerator WaitAndNotifyPayments(AsyncResult<BillingOrder> result, CalnorexPinOrder marketOrder, IBillingProduct product) {
			
			string url = ProfileSettings.CalnorexPinNotifyPmtsMethod;

			Dictionary<string, string> form = new Dictionary<string, string>();
			form.Add("code", marketOrder.Pin);
			form.Add("appCode", ProfileSettings.PmtsGameCode);
			form.Add("email", marketOrder.Email);
			form.Add("userId", marketOrder.UserId.ToString());
			form.Add("vgnId", marketOrder.VgnId.ToString());
			
			IHttp http = HttpFactory.CreatePost(url, form, -1);
			log.InfoFormat("NotifyPayments (CalnorexPin) request: {0} with {1}", http, form.ToString<string, string>());

			http.Send();
			// Yields once per coroutine step until the request finishes, keeping the caller's
			// thread free.
			while (!http.isDone) {
				yield return null;
			}

			// Transport failures set the error with code "conn", and unparsable bodies use "resp".
			// Status and hash failures set a message only.
			if (http.error == null) {
				JSONObject responseJson = JSONObject.Parse(http.text);
				if (responseJson != null) {
					log.InfoFormat("NotifyPayments (CalnorexPin) response: {0}", http.text);
					
					JSONObject dataJson = responseJson.GetObject("dat");
					int status = dataJson.GetInteger("status");
					// The status is checked before any product field is read, so a failed pin
					// never reaches hash verification.
					if (SuccessCodes.Contains(status)) {
						string hash = responseJson.GetString("sig2");
						JSONObject productJson = dataJson.GetObject("product");
						string id = productJson.GetString("id");
						string type = productJson.GetString("type");
						int amount = productJson.GetInteger("amount");
						// The signature covers values rebuilt from the response itself, so a
						// changed id, type or amount makes the MD5 comparison fail.
						if (VerifyHash(GetHashedData(id, type, amount), hash)) {
							// For pin "1234" the id is "1234-" followed by the string
							// random.NextString(10) returns. Two uses of the same pin therefore
							// get distinct order ids.
							string orderId = string.Format("{0}-{1}", marketOrder.Pin, random.NextString(10));
							result.FillData(new BillingOrder(orderId, marketOrder, CreateProduct(id, type, amount), status));
						}
						else {
							log.ErrorFormat("NotifyPayments (CalnorexPin) invalid hash: {0}", hash);
							result.SetError("Invalid hash");
						}
					}
					else {
						log.ErrorFormat("NotifyPayments (CalnorexPin) failure status: {0}", status);
						result.SetError("NotifyPayments status " + status);
					}
				}
				else {
					log.ErrorFormat("NotifyPayments (CalnorexPin) invalid response: {0}", http.text);
					result.SetError("resp", "Invalid JSON: " + http.text);
				}
			}
			else {
				log.ErrorFormat("NotifyPayments (CalnorexPin) error: {0}", http.error);
				result.SetError("conn", http.error);
			}
		}

		protected bool VerifyHash(string data, string hash) {
			// Plain string equality, so the hex case and format of both hashes must match exactly.
			return CryptoHelper.ComputeMd5(Encoding.UTF8.GetBytes(data)) == hash;
		}

		public override AsyncResult<bool> Consume(BillingOrder billingOrder) {
			// Pins leave nothing to consume, so this always reports success.
			return new AsyncResult<bool>(true);
		}

		public override bool HandlesMarketError() {
			return false;
		}

		/// <summary>
		/// NotifyPayments sets its own error results, while BuyMarketProduct never fails.
		/// </summary>
		public override bool HandlesPaymentsError() {
			return true;
		}

		/// <summary>
		/// Must return exactly the string whose MD5 is expected to equal the signature, built from
		/// the product fields in the response.
		/// </summary>
		protected abstract string GetHashedData(string id, string type, int amount);
		protected abstract IBillingProduct CreateProduct(string id, string type, int amount);
	}
}
