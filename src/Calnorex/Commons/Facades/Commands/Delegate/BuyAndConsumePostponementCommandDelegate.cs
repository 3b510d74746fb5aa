/*
 * Captures a callback together with an item code and quantity so the call can be made later.
 * Execute replays the callback with exactly the values given at construction.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class BuyAndConsumePostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        public delegate ICanDoItResult Delegation(int code, int quantity);
        public delegate void NotDelegation();

        private Delegation delegation;
        private NotDelegation notDelegation;
        private int code;
        private int quantity;

        /// <summary>
        /// The code and quantity are stored as given and passed unchanged to the callback on each
        /// Execute.
        /// </summary>
        public BuyAndConsumePostponementCommandDelegate(Delegation delegation, int code, int quantity)
        {
            this.delegation = delegation;
            this.quantity = quantity;
            this.code = code;
        }

        public override void Execute()
        {
            delegation(code, quantity);
        }

        public override void NotExecute()
        {
            // The null check lets NotExecute run without effect when no callback is set.
            if (notDelegation != null)
            {
                notDelegation();
            }
        }
    }
}
