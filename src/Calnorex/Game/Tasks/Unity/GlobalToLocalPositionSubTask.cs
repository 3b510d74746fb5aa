/*
 * Task step that converts a world-space "position" into the local space of a target, given as a
 * GameObject or component, using UnityUtils.GlobalToLocal. The converted point is written to
 * "result".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Unity
{
    public class GlobalToLocalPositionSubTask : AbstractSubTask
    {

        public GlobalToLocalPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            object targetObj = GetParameterValue<object>("target");
            Vector3 position = GetParameterValue<Vector3>("position");

            Transform target = GetTransform(targetObj);

            // If the target cannot be resolved, "result" is left untouched rather than set to a
            // default.
            if (target != null)
            {
                Vector3 result = UnityUtils.GlobalToLocal(target, position);

                SetParameterValue<Vector3>("result", result);
            }

            yield return null;
        }

        /// <summary>
        /// Maps a GameObject or Component to its Transform; null and any other type give null.
        /// </summary>
        private Transform GetTransform(object targetObj)
        {
            if (targetObj is GameObject)
            {
                return (targetObj as GameObject).transform;
            }
            else if (targetObj is Component)
            {
                return (targetObj as Component).transform;
            }
            else if (targetObj is Transform)
            {
                return (targetObj as Transform);
            }

            return null;
        }
    }
}
