/*
 * Tutorial step that points the TutorialVisualFocus component on the "prefab" transform at a
 * screen target. An optional offset defaults to Vector3.zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialSetVisualFocusTask : AbstractSubTask
    {
        public TutorialSetVisualFocusTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            Transform transform = GetParameterValue<Transform>("prefab");
            // GetComponent returns null when the prefab has no TutorialVisualFocus, and the
            // property assignments below then throw.
            TutorialVisualFocus focus = transform.gameObject
                .GetComponent<TutorialVisualFocus>();

            object targetObj = GetParameterValue<object>("target");            
            // This is a direct cast, so a target that does not implement IScreenTargetable throws
            // InvalidCastException.
            IScreenTargetable target = (IScreenTargetable)targetObj;

            Vector3 offset = TryGetParameterValue<Vector3>("offset", Vector3.zero);

            focus.Target = target;
            focus.Offset = offset;

            yield return null;
        }
    }
}
