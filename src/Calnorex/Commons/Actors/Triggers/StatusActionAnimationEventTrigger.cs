/*
 * Holds a callback and a status result until an animation event fires, then passes the result to
 * the callback.
 */
using System;
using UnityEngine;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Game.Models.Units;

namespace Calnorex.Commons.Actors.Triggers
{
    public class StatusActionAnimationEventTrigger : AbstractAnimationEventTrigger
    {
        private Action<StatusResult> action;
        private StatusResult statusResult;

        private float timeOut;
        private float creationTime;

        public StatusActionAnimationEventTrigger(string eventName, bool oneShot,
            Action<StatusResult> action, StatusResult statusResult)
            : this(eventName, oneShot, action, statusResult, float.MaxValue)
        {
            
        }

        public StatusActionAnimationEventTrigger(string eventName, bool oneShot,
            Action<StatusResult> action, StatusResult statusResult, float timeout)
            : base(eventName, oneShot)
        {
            // The timeout counts from this moment in Time.time, which is scaled game time, so
            // slowing or pausing the game delays expiry.
            creationTime = Time.time;
            this.action = action;
            this.statusResult = statusResult;
            timeOut = timeout;
        }

        public override bool Trigger()
        {
            // Example: created at 10 s with timeout 2, a call at 12.5 s clears the callback and
            // returns false, and so does every call after it; a call at 11 s would have invoked it
            // and returned true.
            if (Time.time - creationTime > timeOut)
                action = null;
            else if (action != null)
            {
                action(statusResult);
                return true;
            }

            return false;
        }
    }
}
