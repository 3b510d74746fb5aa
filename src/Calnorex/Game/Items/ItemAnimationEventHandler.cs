/*
 * Bridges animation events to code: Notify forwards the event name to whatever delegate was
 * assigned. The delegate can be set from outside but only read here.
 */
namespace Calnorex.Game.Items
{
    using UnityEngine;

    public class ItemAnimationEventHandler : Actor
    {
        public delegate void NotifyAnimationEvent(string eventName);

        public NotifyAnimationEvent NotifyAnimationEventDelegate
        {
            private get; set;
        }

        public override bool RequiresContext
        {
            get
            {
                return false;
            }
        }

        public void Notify(string eventName)
        {
            NotifyAnimationEventDelegate(eventName);
        }
    }
}
