/*
 * Adapts tracking actions to the Kochava SDK. Start sets the SDK log level from profile settings.
 * Execute forwards only actions named "billing" to SendTransaction and ignores others.
 * SendTransaction takes the BillingOrder out of the action values and describes a purchase from
 * its product. It sends a Google Play receipt event when the order wraps a GooglePlayOrder, and a
 * plain purchase event otherwise.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using log4net;

using KochavaUnity;

using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Facades.Authentication;

namespace Calnorex.Commons.Services.Tracking.Kochava
{
    public class KochavaTrackingAdapter : TrackingAdapter
    {
        public KochavaTrackingAdapter()
        {
           
        }

        public override void Start()
        {
            log.InfoFormat("Start TrackingAdapter");
            string logLevel = ProfileSettings.KochavaLogLevel;
            if (!string.IsNullOrEmpty(logLevel)) {
                // The setting is matched to the enum name ignoring case. A name that is not an
                // enum member makes Enum.Parse throw, and that exception escapes Start.
                global::Kochava.DebugLogLevel level = (global::Kochava.DebugLogLevel)Enum.Parse(typeof(global::Kochava.DebugLogLevel), logLevel, true);
                KochavaUnity.Tracker.Config.setLogLevel((int)level);
            }
            
        }

        static private string DATA_PRODUCT = "product";
        static private string DATA_ORDER = "order";

        /// <summary>
        /// Being an iterator, none of this body runs until the caller first advances the
        /// enumerator. All the work then happens on that first step.
        /// </summary>
        public override IEnumerator Execute(ActionDefinition action, IDictionary<string, object> values)
        {
            log.DebugFormat("Going to exec action {0}", action);

            switch (action.Name) {
                case "billing":
                    this.SendTransaction(action, values);
                    break;
            }

            yield break;
        }

        #region Kochava Specific.
        protected void SendTransaction(ActionDefinition action, IDictionary<string, object> values)
        {
            if (values == null) {
                this.log.Warn("Cannot track transaction. Missing values");
                return;
            }
            // DATA_ORDER is the key passed to ExtractData to select the order from values.
            BillingOrder order = this.ExtractData<BillingOrder>(action, DATA_ORDER, values);
            if (order == null) {
                this.log.Warn("Cannot track transaction. Missing order");
                return;
            }
            IBillingProduct product = order.Product;

            string productLabel = this.Map(action.Label, values);

            KochavaEvent e = new KochavaEvent(KochavaEventType.EVENT_PURCHASE);
            e.contentId = product.Id;
            e.name = productLabel;
            // The price is converted from cents to currency units, so 499 becomes 4.99.
            e.price = product.PriceInCents / 100f;
            e.currency = product.Currency;
            e.orderId = order.OrderId;

            // Google Play orders are sent through the receipt call with the order's data and
            // signature.
            GooglePlayOrder googlePlayOrder = order.Order as GooglePlayOrder;
            if (googlePlayOrder != null) {
                KochavaUnity.Tracker.Android.SendEventWithGooglePlayStoreReceipt("Purchase", productLabel, googlePlayOrder.Data, googlePlayOrder.Signature);
            } else {
                KochavaUnity.Tracker.SendEvent(e);
            }

        }

        #endregion
    }
}
