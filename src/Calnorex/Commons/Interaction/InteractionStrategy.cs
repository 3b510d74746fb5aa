/*
 * Base strategy implementing IInteractive with empty virtual handlers for press, tap, swipe, ready
 * and focus events, so subclasses override only the gestures they care about.
 */
namespace Calnorex.Commons.Interaction
{
    using UnityEngine;
    using Calnorex.Commons.Actors;

    public class InteractionStrategy : UpdateableActor, IInteractive
    {
        #region IInteractive implementation

        public virtual void StartPress(Vector3 hitPos)
        {
        }
        
        public virtual void EndPress()
        {
        }
        
        public virtual void Tap(Vector3 hitPos)
        {
        }

        public virtual void ChainedAction()
        {
        }

        public virtual void UpgradeAction()
        {
        }

        public virtual void PressHeld()
        {
        }
        
        public virtual void StartSwipe()
        {
        }
        
        public virtual void Swiping()
        {
        }
        
        public virtual void EndSwipe()
        {
        }
        
        public virtual int SwipeType { get; set; }

        public virtual void StartReady()
        {
        }
        
        public virtual void EndReady()
        {
        }
        
        public virtual void Focus()
        {
        }

        /// <summary>
        /// Accepts only a filter that imposes nothing, such as DefaultFilter; any code, id, type or
        /// lock-all entry rejects, because this base has no item to test against. A null filter
        /// throws on the property access.
        /// </summary>
        public virtual bool MatchFilter(InteractionFilter filter)
        {
            return !filter.IsFiltering;
        }

        public virtual DefaultItemAnimator ItemAnimator { get; set; }
        public virtual IActorController Controller { get; set; }
        #endregion
    }
}
