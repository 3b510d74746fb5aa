/*
 * Forwards presses, taps and filter checks from a levitating icon to the interactive it wraps, so
 * the icon behaves like its target. Swipe, hold and chained actions do nothing.
 */
using UnityEngine;
using Calnorex.Commons.Events.UI;
using Calnorex.Commons.Interaction;


    public class LevitatingIconInteractive : Actor, IInteractive
    {
        public IInteractive interactive;

        public override bool RequiresContext
        {
            get { return false; }
        }

        public virtual void StartPress(Vector3 hitPos)
        {
			interactive.StartPress(hitPos);
        }

        public virtual void EndPress()
        {
			interactive.EndPress();
        }

        public virtual void ChainedAction() { }

        public virtual void PressHeld() { }

        public virtual void StartSwipe() { }

        public virtual void Swiping() { }

        public virtual void EndSwipe() { }

        public virtual int SwipeType { get; set; }

        public void Tap(Vector3 hitPos)
        {
            // Only Tap checks for a missing target, and it logs a warning; the other forwarders
            // need interactive to be set.
            if (interactive != null) interactive.Tap(hitPos);
            else Debug.LogWarning("interactive null");
        }

        public virtual bool MatchFilter(InteractionFilter filter) {
            return interactive.MatchFilter(filter);
        }
    }
