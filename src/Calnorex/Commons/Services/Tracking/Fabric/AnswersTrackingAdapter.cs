/*
 * Turns configured action definitions into Fabric Answers and Crashlytics calls. Execute picks a
 * Send method by the action's name. Each Send method resolves fields of the action (Category,
 * Action, Label, Value) against the values through Map, reads typed entries through ExtractData,
 * and adds custom attributes built by GetCustomAttributes. Keys that a Send method passes as a
 * dedicated argument are left out of those attributes so they are not reported twice. Execute is
 * an iterator, so nothing is logged or sent until the caller enumerates it, for example by running
 * it as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;
using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Services.Tracking;

namespace Calnorex.Commons.Services.Tracking.Fabric
{
  public class AnswersTrackingAdapter : TrackingAdapter
  {
    /// <summary>
    /// Keys of action.Data entries that some Send methods read as dedicated arguments; the same
    /// keys are passed to GetCustomAttributes as exclusions.
    /// </summary>
    private static string DATA_CONTENTID = "content-id";
    private static string DATA_SUCCESS = "success";
    private static string DATA_ORDER = "order";
    private static string DATA_PRODUCT = "product";

    /// <summary>
    /// The body runs on the first MoveNext and every branch ends with yield break, so the
    /// enumerator yields no items; a name matched by no case only writes the debug log and sends
    /// nothing.
    /// </summary>
    public override IEnumerator Execute(ActionDefinition action, IDictionary<string, object> values)
    {
      this.log.DebugFormat("Going to exec action {0}", (object) action);
       switch (action.Name)
       {
           case "event":
               {
                   this.SendEvent(action, values, false);
                   yield break;
               }
           // Same as "event", but SendEvent skips the call when the Value maps to zero.
           case "event-nonzero":
               {
                   this.SendEvent(action, values, true);
                   yield break;
               }

           case "error":
               {
                   this.SendError(action, values);
                   yield break;
               }

           case "signup":
               {
                   this.SendSignup(action, values);
                   yield break;
               }

           case "login":
               {
                   this.SendLogin(action, values);
                   yield break;
               }

           case "share":
               {
                   this.SendShare(action, values);
                   yield break;
               }

           case "content":
               {
                   this.SendContent(action, values);
                   yield break;
               }

           case "invite":
               {
                   this.SendInvite(action, values);
                   yield break;
               }

           // The two level actions share SendLevel, and the flag tells start from end; "addtocart"
           // and "billing" below share SendTransaction the same way.
           case "levelstart":
               {
                   this.SendLevel(action, values, false);
                   yield break;
               }

           case "levelend":
               {
                   this.SendLevel(action, values, true);
                   yield break;
               }

           case "addtocart":
               {
                   this.SendTransaction(action, values, false);
                   yield break;
               }

           case "billing":
               {
                   this.SendTransaction(action, values, true);
                   yield break;
               }      
       }
    }

    /// <summary>
    /// Reports to Crashlytics rather than Answers: Category gives the message, Label the detail,
    /// and the "stacktrace" data entry the stack trace; no custom attributes are sent.
    /// </summary>
    protected void SendError(ActionDefinition action, IDictionary<string, object> values)
    {
      string message = this.Map(action.Category, values);
      string detail = this.Map(action.Label, values);
      StackTrace stackTrace = this.ExtractData<StackTrace>(action, "stacktrace", values);
      Crashlytics.RecordCustomException(message, detail, stackTrace);
    }

    /// <summary>
    /// With ignoreZero, a Value that maps to 0 sends nothing; without it the event is logged and
    /// GetCustomAttributes maps Value again, giving the attribute "value" = 0.
    /// </summary>
    protected void SendEvent(ActionDefinition action, IDictionary<string, object> values, bool ignoreZero)
    {
      string eventName = this.Map(action.Label, values);
      long num = this.Map<long>(action.Value, values);
      if (ignoreZero && num == 0L)
        return;
      // An empty exclusion array keeps every Data entry as an attribute.
      Answers.LogCustom(eventName, this.GetCustomAttributes(action, values, new string[0]));
    }

    protected void SendSignup(ActionDefinition action, IDictionary<string, object> values)
    {
      string method = this.Map(action.Category, values);
      // Success goes in as its own argument, so its key is excluded from the attributes.
      Nullable<bool> success = this.ExtractData<bool>(action, AnswersTrackingAdapter.DATA_SUCCESS, values, true);
      Answers.LogSignUp(method, success, this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_SUCCESS));
    }

    protected void SendLogin(ActionDefinition action, IDictionary<string, object> values)
    {
      string method = this.Map(action.Category, values);
      Nullable<bool> success = this.ExtractData<bool>(action, AnswersTrackingAdapter.DATA_SUCCESS, values, true);
      Answers.LogLogin(method, success, this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_SUCCESS));
    }

    protected void SendShare(ActionDefinition action, IDictionary<string, object> values)
    {
      // Share reads the content type from Category and the method from Action; SendContent below
      // reads the content type from Action instead.
      string contentType = this.Map(action.Category, values);
      string method = this.Map(action.Action, values);
      string contentName = this.Map(action.Label, values);
      string contentId = this.ExtractData<string>(action, AnswersTrackingAdapter.DATA_CONTENTID, values);
      Answers.LogShare(contentType, method, contentName, contentId, this.GetCustomAttributes(action, values, DATA_CONTENTID));
    }

    protected void SendContent(ActionDefinition action, IDictionary<string, object> values)
    {
      string contentType = this.Map(action.Action, values);
      string contentName = this.Map(action.Label, values);
      string contentId = this.ExtractData<string>(action, AnswersTrackingAdapter.DATA_CONTENTID, values);
      Answers.LogContentView(contentType, contentName, contentId, this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_CONTENTID));
    }

    protected void SendInvite(ActionDefinition action, IDictionary<string, object> values)
    {
      string method = this.Map(action.Category, values);
      Answers.LogInvite(method, this.GetCustomAttributes(action, values, new string[0]));
    }

    /// <summary>
    /// A level start sends only the name from Category; a level end also sends Value as a double
    /// score and the success entry.
    /// </summary>
    protected void SendLevel(ActionDefinition action, IDictionary<string, object> values, bool end)
    {
      string levelName = this.Map(action.Category, values);
      if (!end)
      {
        Answers.LogLevelStart(levelName, this.GetCustomAttributes(action, values, new string[0]));
      }
      else
      {
        double score = this.Map<double>(action.Value, values);
        Nullable<bool> success = this.ExtractData<bool>(action, AnswersTrackingAdapter.DATA_SUCCESS, values, true);
        Answers.LogLevelEnd(levelName, score, success, this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_SUCCESS));
      }
    }

    protected void SendTransaction(ActionDefinition action, IDictionary<string, object> values, bool purchase)
    {
      // With no values, neither an order nor a product can be read, so only a warning is written.
      if (values == null)
      {
        this.log.Warn("Cannot track transaction. Missing values");
      }
      else
      {
        BillingOrder order = this.ExtractData<BillingOrder>(action, AnswersTrackingAdapter.DATA_ORDER, values);
        IBillingProduct productEntity;
        // A product from the "order" entry takes precedence; the "product" entry is read only when
        // there is no order.
        if (order != null)
        {
          IBillingProduct billingProduct = order.Product;
          productEntity = billingProduct;
        }
        else
          productEntity = this.ExtractData<IBillingProduct>(action, AnswersTrackingAdapter.DATA_PRODUCT, values);
        if (productEntity == null)
        {
          this.log.Warn("Cannot track transaction. Missing order or product");
        }
        else
        {
          // Decimal division keeps cents exact, for example PriceInCents 499 gives 4.99.
          decimal price = (decimal) productEntity.PriceInCents / new decimal(100);
          if (!purchase)
          {
            string itemType = productEntity.Type;
            string currency = productEntity.Currency;
            string itemId = productEntity.Id;
            Dictionary<string, object> customAttributes = this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_ORDER);
            // The item name is the product's ToString(); an add-to-cart excludes only the "order"
            // key from the attributes.
            Answers.LogAddToCart(price, currency, productEntity.ToString(), itemType, itemId, customAttributes);
          }
          else
          {
            Nullable<bool> success = this.ExtractData<bool>(action, AnswersTrackingAdapter.DATA_SUCCESS, values, true);
            string itemType = productEntity.Type;
            string currency = productEntity.Currency;
            string itemId = productEntity.Id;
            // A purchase also sends success, so both "order" and "success" are excluded.
            Dictionary<string, object> customAttributes = this.GetCustomAttributes(action, values, AnswersTrackingAdapter.DATA_ORDER, AnswersTrackingAdapter.DATA_SUCCESS);
            Answers.LogPurchase(price, currency, success, productEntity.ToString(), itemType, itemId, customAttributes);
          }
        }
      }
    }

    /// <summary>
    /// Always starts with "value", which is the action's Value mapped to long. Each Data entry
    /// whose key is not in exclude is then mapped against values and added. A Data key named
    /// "value" overwrites that first entry. When Data is null, only "value" is returned.
    /// </summary>
    protected Dictionary<string, object> GetCustomAttributes(ActionDefinition action, IDictionary<string, object> values, params string[] exclude)
    {
        long num = this.Map<long>(action.Value, values);
        Dictionary<string, object> dictionary = new Dictionary<string, object>()
      {
        {
          "value", (object) num
        }
      };
      if (action.Data != null)
      {
        foreach (KeyValuePair<string, string> keyValuePair in action.Data)
        {
          // IndexOf returns -1 when the key is absent, so only keys listed in exclude are skipped.
          if (System.Array.IndexOf<string>(exclude, keyValuePair.Key) < 0)
            dictionary[keyValuePair.Key] = (object) this.Map(keyValuePair.Value, values);
        }
      }
      return dictionary;
    }
  }
}
