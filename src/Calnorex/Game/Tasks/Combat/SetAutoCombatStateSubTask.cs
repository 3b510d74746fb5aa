/*
 * Passes the boolean "autoCombat" parameter to the combat HUD controller, which it reaches through
 * the combat manager in the injection context, then yields once.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat
{
    public class SetAutoCombatStateSubTask : AbstractSubTask
    {
        public SetAutoCombatStateSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
            bool autoCombat = GetParameterValue<bool>("autoCombat");

		    CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
            // Only the HUD controller is called here; any further effect of the state depends on
            // SetAutoCombatState.
            combatManager.HUDController.SetAutoCombatState(autoCombat);

            yield return null;
        }
    }
}
