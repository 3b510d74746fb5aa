/*
 * Points a MeleeWeaponTrail at new base and tip transforms. The first trail found on a GameObject
 * or Transform target, or on its children, receives them.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat
{
    public class SetWeaponTrailInfoSubTask : AbstractSubTask
    {
        public SetWeaponTrailInfoSubTask (Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) 
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
            object target = GetParameterValue<object>("target");
            Transform trailBase = GetParameterValue<Transform>("trailBase");
            Transform trailTip = GetParameterValue<Transform>("trailTip");

            // GetComponentInChildren includes the object itself and returns only the first trail
            // it finds, so one trail is updated even if several exist.
            MeleeWeaponTrail trail = null;
            if (target is GameObject)
            {
                trail = (target as GameObject).GetComponentInChildren<MeleeWeaponTrail>();
            }
            else if (target is Transform)
            {
                trail = (target as Transform).GetComponentInChildren<MeleeWeaponTrail>();
            }

            // A target of another type, or one without a trail, leaves trail null, and the base
            // and tip are then not applied.
            if (trail != null)
            {
                trail.Base = trailBase;
                trail.Tip = trailTip;
            }

            yield return null;
        }
    }
}
