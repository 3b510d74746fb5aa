/*
 * Receives input gestures: press start and end, tap, held press, and swipe start, progress and
 * end. It also holds a swipe type and can check itself against an interaction filter.
 */
#region

using UnityEngine;

#endregion

namespace Calnorex.Commons.Interaction
{
    public interface IInteractive
    {
        int SwipeType { get; set; }

        void StartPress(Vector3 hitPos);

        void EndPress();

        void Tap(Vector3 hitPos);

        void PressHeld();

        void StartSwipe();

        void Swiping();

        void EndSwipe();

        bool MatchFilter(InteractionFilter filter);
    }
}
