using System;
using UnityEngine;

/// <summary>
/// Sits beside an Animator and receives the events of its clips: each clip event calls
/// AnimationEvent with the event's name, which goes on to whoever listens on OnAnimationEvent.
/// </summary>
public class AnimationEventController : MonoBehaviour
{
    /// <summary>
    /// The listener of the clip events; assigning it replaces the listener before.
    /// </summary>
    public Action<string> OnAnimationEvent;

    /// <summary>
    /// Called by the clips' events.
    /// </summary>
    public void AnimationEvent(string eventName)
    {
        if (OnAnimationEvent != null)
        {
            OnAnimationEvent(eventName);
        }
    }
}
