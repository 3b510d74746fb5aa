/*
 * Task step that plays an animation on an ActorViewController and by default waits for the view to
 * report "start" and then "end" animation events. A name with a layer after '#' plays that state
 * directly and turns waiting off. Pause freezes the Animator by zeroing its speed, Resume applies
 * the requested speed, and Cancel puts back the speed saved before playing.
 */
using System.Collections;

using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Units
{
    public class PlayAnimationSubTask : AbstractSubTask
    {

        private ActorViewController   view;
        private bool        waitForCompletion;
        private float       blendingTime;
        private float       speed;
        /// <summary>
        /// Left at 0 when the animation name is empty or the view has no Animator.
        /// </summary>
        private float       originalSpeed;
        
        public PlayAnimationSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update() 
        {
			view = GetParameterValue<ActorViewController>("view");
            waitForCompletion = TryGetParameterValue<bool>("waitForCompletion", true);
            blendingTime = TryGetParameterValue<float>("blendingTime", 0f);
            speed = TryGetParameterValue<float>("speed", 1f);
			
			string animation = TryGetParameterValue<string>("animationName", null);
            if (string.IsNullOrEmpty(animation) == false)
            {
				// For example, "Attack#1" gives the animation "Attack" on layer 1, and "Attack"
				// alone keeps layer -1. A suffix that is not numeric makes int.Parse throw
				// FormatException.
				string[] tokens = animation.Split('#');

                int layer = -1;
                
                if (tokens.Length > 1)
                {
                    animation = tokens[0];
                    layer = int.Parse(tokens[1]);
                }

                if (view.Animator != null)
                {
                    // Saves the Animator speed so that Cancel can put it back.
                    originalSpeed = view.Animator.speed;
                }

                if (layer >= 0)
                {
                    // Force non waiting for completion for us to continue
                    waitForCompletion = false;
                    view.PlayAnimationState(animation, layer);
                }
                else
                {
                    view.PlayAnimation(animation, blendingTime, speed);
                }

                // The wait has two phases: "end" is polled only after "start" has been seen.
                if (waitForCompletion)
                {
                    while (view.GetAnimationEvent("start") == false)
                    {              
                        yield return null;
                    }

                    while (view.GetAnimationEvent("end") == false)
                    {              
                        yield return null;
                    }
                }
            }    
		}

        public override void Cancel()
        {
            if (view.Animator != null)
            {
                view.Animator.speed = originalSpeed;
            }
            
            base.Cancel();
        }

        public override void Pause()
        {
            if (view.Animator != null)
            {
                view.Animator.speed = 0f;
            }

            base.Pause();
        }

        public override void Resume()
        {
            // This applies the speed parameter, not originalSpeed, so a layered play also resumes
            // at that parameter's value, which defaults to 1.
            if (view.Animator != null)
            {
                // Resume puts back the requested speed after Pause stopped the Animator.
                view.Animator.speed = speed;
            }

            base.Resume();
        }
    }
}
