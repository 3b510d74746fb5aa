/*
 * Defers a single-item purchase by storing the code, buy method, flags and callback. Execute
 * re-issues the purchase through the stored action. NotExecute reports false to the callback
 * instead, so the caller is told on either path.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Contexts;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class BuyItemPostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        private BuyItemAction retry;
        private int code;
        private string buyMethod;
        private OperationFlag[] flags;
        private Action<bool> callback;

        public BuyItemPostponementCommandDelegate(BuyItemAction retry, int code, string buyMethod, OperationFlag[] flags, Action<bool> callback)
        {
            this.retry = retry;
            this.code = code;
            this.buyMethod = buyMethod;
            this.flags = flags;
            this.callback = callback;
        }

        public override void Execute()
        {
            retry(code, buyMethod, flags, callback);
        }

        public override void NotExecute()
        {
            // Without a callback there is no one to notify that the purchase did not run.
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
