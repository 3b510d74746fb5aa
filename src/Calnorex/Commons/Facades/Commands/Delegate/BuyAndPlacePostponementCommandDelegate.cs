/*
 * Holds two callbacks and a set of operation flags so that a placement step can be deferred.
 * Execute passes the stored flags to the first callback, and NotExecute calls the second.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Grids;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class BuyAndPlacePostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        public delegate void Delegation(params OperationFlag[] flags);
        public delegate void NotDelegation();

        private Delegation delegation;
        private NotDelegation notDelegation;
        private int code;
        private TilePosition position;
        private string buyMethod;
        private OperationFlag[] flags;

        /// <summary>
        /// When no flags are passed, the params array is empty rather than null, so Execute hands
        /// the callback an empty array.
        /// </summary>
        public BuyAndPlacePostponementCommandDelegate(Delegation delegation, NotDelegation notDelegation, params OperationFlag[] flags)
        {
            this.delegation = delegation;
            this.notDelegation = notDelegation;
            this.flags = flags;
        }

        public override void Execute()
        {
            delegation(flags);
        }

        public override void NotExecute()
        {
            // There is no null check here, so the constructor must receive a non-null second
            // callback or this call throws.
            notDelegation();
        }
    }
}
