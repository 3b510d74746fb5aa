/*
 * Defers a buy-and-stock request by capturing every argument it needs, including the completion
 * callback. Execute re-issues the request through the stored action with the same arguments.
 * NotExecute instead reports failure to the callback, so the caller always hears back on either
 * path.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Contexts;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class BuyAndStockPostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        private BuyAndStockAction retry;
        private int code;
        private int quantity;
        private string buyMethod;
        private OperationFlag[] flags;
        private Action<bool> callback;

        public BuyAndStockPostponementCommandDelegate(BuyAndStockAction retry, int code, int quantity, string buyMethod, OperationFlag[] flags, Action<bool> callback)
        {
            this.retry = retry;
            this.code = code;
            this.quantity = quantity;
            this.buyMethod = buyMethod;
            this.flags = flags;
            this.callback = callback;
        }

        public override void Execute()
        {
            // The same callback is forwarded, so the caller learns the outcome of the re-issued
            // request.
            retry(code, quantity, buyMethod, flags, callback);
        }

        public override void NotExecute()
        {
            // A null callback means nobody is waiting for the result, so nothing is reported.
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
