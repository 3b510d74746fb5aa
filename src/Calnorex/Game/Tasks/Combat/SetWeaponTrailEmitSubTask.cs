/*
 * Turns emission of a MeleeWeaponTrail on or off. The target may be a GameObject or a Transform,
 * and the trail is looked for on that object and its children.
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
    public class SetWeaponTrailEmitSubTask : AbstractSubTask
    {
        public SetWeaponTrailEmitSubTask (Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) 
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
            bool emit = GetParameterValue<bool>("emit");

            MeleeWeaponTrail trail = null;
            // GetComponentInChildren checks the object itself before its children and returns the
            // first match, so only one trail is switched even if several exist.
            if (target is GameObject)
            {
                trail = (target as GameObject).GetComponentInChildren<MeleeWeaponTrail>();
            }
            else if (target is Transform)
            {
                trail = (target as Transform).GetComponentInChildren<MeleeWeaponTrail>();
            }
            
            // A target of any other type, or one without a trail, leaves trail null and the task
            // changes nothing.
            if (trail != null)
            {
                trail.Emit = emit;
            }
            
            yield return null;
        }
    }
}
