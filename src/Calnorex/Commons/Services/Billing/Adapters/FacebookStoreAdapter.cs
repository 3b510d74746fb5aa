/*
 * Runs purchases through the Facebook "pay" dialog: BuyMarketProduct opens the dialog via the
 * social adapter and turns its JSON reply into either a FacebookStoreOrder or an error string.
 * Product setup, payment notification and consumption finish at once without any remote call, so
 * the dialog is the only step that waits on the user. BillingService and FacebookSocialAdapter
 * must be set before buying, because ShowDialogPayments calls both without null checks.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Service.Socials.Adapters.Facebook;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Services.Billing.Adapters
{
    public class FacebookStoreAdapter : BaseBillingAdapter
    {
        /// <summary>
        /// Placed between a dialog status and the original error text; status "s" with error "e"
        /// gives "s|Pay Status Error=e".
        /// </summary>
        private static string PAY_STATUS_ERROR_SPLITTER = "|Pay Status Error=";

        private static string PAY_CODE_ERROR_SPLITTER = "|Pay Code Error=";

        /// <summary>
        /// This event is raised before the payment dialog is opened (when buying an item from facebook store)
        /// </summary>
        public event Action DialogPaymentsOpened;

        public event Action<IMarketOrder> PendingMarketOrder;

        protected IBillingService BillingService { get; set; }
        protected BaseFacebookSocialAdapter FacebookSocialAdapter { get; set; }

        public override AsyncResult<bool> InitProducts(IList<IBillingProduct> products)
        {
            return new AsyncResult<bool>(true);
        }

        public override bool HandlesMarketError()
        {
            return false;
        }

        public override bool HandlesPaymentsError()
        {
            return false;
        }

        /// <summary>
        /// A null order becomes the error code "conn" with the dialog's error text; a non-JSON
        /// reply with an empty error also lands here.
        /// </summary>
        public override AsyncResult<IMarketOrder> BuyMarketProduct(IBillingProduct product)
        {
            AsyncResult<IMarketOrder> asyncResult = new AsyncResult<IMarketOrder>();
            ShowDialogPayments(product, (order, error) =>
            {
                if (order == null)
                    asyncResult.SetError("conn", error);
                else
                    asyncResult.FillData(order);
            });
            return asyncResult;
        }

        public override AsyncResult<BillingOrder> NotifyPayments(IMarketOrder marketOrder, IBillingProduct product)
        {
            // The market order id doubles as the billing order id, and the result is already
            // complete when returned.
            return new AsyncResult<BillingOrder>(new BillingOrder(marketOrder.OrderId, marketOrder, product));
        }

        public override AsyncResult<bool> Consume (BillingOrder billingOrder)
        {
            return new AsyncResult<bool>(true);
        }

        /// <summary>
        /// DialogPaymentsOpened fires before the product or BillingService is touched, so listeners
        /// run even if building the parameters later throws. The handler is optional and is called
        /// once per dialog reply.
        /// </summary>
        protected void ShowDialogPayments(IBillingProduct product, Action<FacebookStoreOrder, string> completionHandler = null)
        {
            if (DialogPaymentsOpened != null)
                DialogPaymentsOpened();

            log.DebugFormat("ShowDialogPayments with {0} - {1}", product.Id, product.ToString());
             
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("action", "purchaseitem");
            parameters.Add("server_url", ProfileSettings.BasePmtsSiteUrl);
            parameters.Add("product_code", product.Id);

            var promotion = BillingService.GetPromotion();
            // The promotion key is always sent, with a null value when no promotion is active.
            parameters.Add("promotion", promotion == null ? null : promotion.Name);

            FacebookSocialAdapter.ShowDialog("pay", parameters, (data, error) => 
            {
                // Without data the raw error is passed on unformatted, since there is no JSON to
                // read a code or status from.
                if (data == null)
                {
                    log.ErrorFormat("ShowDialog received null data with error {0}", error);
                    if (completionHandler != null)
                        completionHandler(null, error);
                    return;
                }
                JSONObject jsonResponse = null;
                if (data is JSONObject)
                    jsonResponse = (JSONObject)data;
                else
                {
                    log.ErrorFormat("Cannot parse ShowDialog data. Type is {0}", data.GetType().Name);
                    if (completionHandler != null)
                        completionHandler(null, error);
                    return;
                }

                log.DebugFormat("ShowDialog received data={0}", jsonResponse.ToString());

                // An empty error means the purchase succeeded; order_id is read as a long and
                // stored as a string in the order.
                if (string.IsNullOrEmpty(error))
                {
                    // success in dialog pay result 
                    long orderId = jsonResponse.GetLong("order_id");
                    var order = new FacebookStoreOrder(orderId.ToString(), product);
                    if (completionHandler != null)
                        completionHandler(order, error);
                    return;
                }
                else
                {
                    //check if it's a custom error
                    if(jsonResponse["error_code"] != null)
                    {
                        // error_code is checked before status, so a reply with both is formatted
                        // by code; code 5 with error "e" gives "5|Pay Code Error=e".
                        error = GetErrorFormatted(error, null, jsonResponse.GetInteger("error_code"));
                    }
                    else if(jsonResponse["status"] != null)
                    {
                        error = GetErrorFormatted(error, jsonResponse.GetString("status"));
                    }

                }
                // or an error
                if (completionHandler != null)
                    completionHandler(null, error);
            });
        }

        /// <summary>
        /// A non-empty status wins over errorCode. -1 means "no code", so a real code of -1 returns
        /// the error unchanged.
        /// </summary>
        public string GetErrorFormatted(string error, string status = null, int errorCode = -1)
        {
            if (!string.IsNullOrEmpty(status))
                return string.Format("{0}{1}{2}", status, PAY_STATUS_ERROR_SPLITTER, error);
            else if (errorCode != -1)
                return string.Format("{0}{1}{2}", errorCode.ToString(), PAY_CODE_ERROR_SPLITTER, error);
            else
                return error;
        }
    }
}
