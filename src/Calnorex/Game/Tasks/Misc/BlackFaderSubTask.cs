/*
 * Runs a black fade, a fade-out by default or a fade-in when fadeOut is false, yielding each frame
 * until the fader stops fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Misc
{
    public class BlackFaderSubTask : AbstractSubTask
    {
        public BlackFaderSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return false;
        }

        public override IEnumerator Update()
        {
            var fadeOut = TryGetParameterValue<bool>("fadeOut", true);
            var destroyOnEnd = TryGetParameterValue<bool>("destroyOnEnd", true);
            var removeDelayFrames = TryGetParameterValue<int>("removeDelayFrames", 1); // Used after the fade is complete to avoid any missed colors

            var fader = !fadeOut ? BlackFader.CreateFadeIn(null, false) : BlackFader.CreateFadeOut(null, false);
            while (fader.Fading)
            {
                yield return null;
            }

            // With destroyOnEnd, which is also on by default, the fader is removed after
            // removeDelayFrames; otherwise it is left in place.
            if (destroyOnEnd)
            {
                fader.Remove(removeDelayFrames);
            }
        }
    }
}
