/*
 * Asks the combat manager registered as "combatManager" in the injection context to reset the
 * combat speed, then yields once. It takes no parameters.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat
{
    public class ResetCombatSpeedSubTask : AbstractSubTask
    {
        public ResetCombatSpeedSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
		    CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
            combatManager.ResetCombatSpeed();

            yield return null;
        }
    }
}
