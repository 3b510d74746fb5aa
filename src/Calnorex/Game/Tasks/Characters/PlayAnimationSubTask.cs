/*
 * Plays a named animation on the target character's view controller. When "blendingTime" is
 * positive it uses the overload that takes a blend time; otherwise it uses the plain one. Resume
 * plays the same animation again, so it is restarted after a pause.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class PlayAnimationSubTask : AbstractSubTask {

        private CharacterActorController target;
        private string animationId;
        private float blendingTime;

        public PlayAnimationSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            // blendingTime defaults to 0 through TryGetParameterValue, which selects the plain
            // PlayAnimation overload.
            if(blendingTime > 0) {
                target.viewController.PlayAnimation(animationId, blendingTime);
            }else {
                target.viewController.PlayAnimation(animationId);
            }
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        public override void Resume() {
            base.Resume();
            if(blendingTime > 0) {
                target.viewController.PlayAnimation(animationId, blendingTime);
            } else {
                target.viewController.PlayAnimation(animationId);
            }
        }

        private void Setup() {
            // Without parameters, the fields keep whatever values they already hold.
            if(HasParameters) {
                target = GetParameterValue<CharacterActorController>("target");
                animationId = GetParameterValue<string>("animationId");
                blendingTime = TryGetParameterValue<float>("blendingTime", 0);
            }
        }
    }
}
