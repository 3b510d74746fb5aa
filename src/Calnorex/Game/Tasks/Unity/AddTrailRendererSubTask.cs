/*
 * Task step that loads a trail prefab by name and parents it under a target given as a GameObject
 * or a component. Nothing is created when the target is null or of another type, or when the name
 * is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Unity
{
    public class AddTrailRendererSubTask : AbstractSubTask
    {

        public AddTrailRendererSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            object targetObj = GetParameterValue<object>("target");
            string trailPrefabName = GetParameterValue<string>("trailPrefabName");

            GameObject target = null;
            if (targetObj is GameObject)
            {
                target = targetObj as GameObject;
            }
            else if (targetObj is Component)
            {
                target = (targetObj as Component).gameObject;
            }
            else if (targetObj is Transform)
            {
                target = (targetObj as Transform).gameObject;
            }

            // Both guards must hold: a null or unsupported target, or an empty name, skips the
            // prefab load.
            if (target != null && string.IsNullOrEmpty(trailPrefabName) == false)
            {
                GameObject trail = UnityUtils.LoadPrefab(trailPrefabName);
                // The trail's transform becomes a child of the target's transform through
                // UnityUtils.AttachToParent.
                UnityUtils.AttachToParent(trail.transform, target.transform);
            }
            


            yield return null;
        }
    }
}
