/*
 * Shows or hides either a whole Transform's game object or a named anchor on an actor's view,
 * chosen by the type of the target parameter. Setup reads the parameters into fields and Update
 * applies them in one frame. Setup is virtual, so a subclass can change how they are read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Misc
{
    public class ChangeAnchorViewVisibleSubTask : AbstractSubTask
    {
        private ActorViewController targetActor;
        private Transform targetTransform;
        private string name;
        private bool visibility;
        private bool trying;

        public ChangeAnchorViewVisibleSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override IEnumerator Update()
        {
            Setup();
            if (targetTransform != null)
            {
                targetTransform.gameObject.SetActive(visibility);
            }
            else
            {
                // With trying set, a missing anchor is skipped silently; otherwise
                // SetAnchorVisible is called for the name regardless.
                if (!trying || targetActor.HasAnchor(name))
                {
                    targetActor.SetAnchorVisible(name, visibility);
                }
            }
            yield return null;
        }

        public override bool AtOnce()
        {
            return true;
        }

        protected virtual void Setup()
        {
            // An ActorController target is resolved to its view controller. A target of any other
            // type sets neither targetTransform nor targetActor, and Update then calls through
            // targetActor.
            if (TryGetParameterValue<object>("target", null) is Transform)
            {
                targetTransform = GetParameterValue<Transform>("target");
            }
            else
            {
                if (TryGetParameterValue<object>("target", null) is ActorViewController)
                {
                    targetActor = GetParameterValue<ActorViewController>("target");
                }
                else if (TryGetParameterValue<object>("target", null) is ActorController)
                {
                    var controller = GetParameterValue<ActorController>("target");
                    targetActor = controller.viewController;
                }
                name = GetParameterValue<string>("name");
            }
            visibility = GetParameterValue<bool>("visibility");
            // trying defaults to false and matters only for anchor targets.
            trying = TryGetParameterValue<bool>("trying", false);
        }
    }
}
