/*
 * Animation event trigger that runs either a plain callback or a callback that takes a view, but
 * only within a time window measured from construction with Unity's Time.time.
 */
namespace Calnorex.Commons.Actors.Triggers
{
    using System;
    using UnityEngine;

    public class ActionAnimationEventTrigger : AbstractAnimationEventTrigger
    {
        private Action action;
        private Action<ActorViewController> viewAction;
        private ActorViewController view;

        private float timeOut;
        private float creationTime;

        /// <summary>
        /// With no timeout given, float.MaxValue keeps the window open for any practical run time.
        /// </summary>
        public ActionAnimationEventTrigger(string eventName, bool oneShot, Action action) :
            this(eventName, oneShot, action, float.MaxValue)
        {
        }

        public ActionAnimationEventTrigger(string eventName, bool oneShot, Action action, float timeout) :
            base(eventName, oneShot)
        {
            creationTime = Time.time;
            this.action = action;
            timeOut = timeout;
        }

        public ActionAnimationEventTrigger(string eventName, bool oneShot, Action<ActorViewController> viewAction, ActorViewController view, float timeout) :
            base(eventName, oneShot)
        {
            creationTime = Time.time;
            this.viewAction = viewAction;
            this.view = view;
            timeOut = timeout;
        }

        public override bool Trigger()
        {
            // Once the window has passed, both callbacks are dropped, so this call and every later
            // call return false. For example, a trigger created at 10s with timeout 2 is cleared
            // by a call at 12.5s.
            if (Time.time - creationTime > timeOut)
            {
                action = null;
                viewAction = null;
            }
            else
            {
                // The plain action takes priority. viewAction runs only when action is null, as it
                // is after the view constructor.
                if (action != null)
                {
                    action();
                    return true;
                }
                else if (viewAction != null)
                {
                    viewAction(view);
                    return true;
                }
            }

            // False means nothing ran, either because the window expired or because no callback
            // was set.
            return false;
        }
    }
}
