/*
 * Removes the combat unit controller given in the "controller" parameter by calling its Remove
 * method, then yields once and ends.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Injection;


using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Tasks.Combat
{
    public class RemoveCombatUnitController : AbstractSubTask
    {
        public RemoveCombatUnitController(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
			CombatUnitController controller = GetParameterValue<CombatUnitController>("controller");

            // A null controller is skipped without error, and the task still yields once.
            if (controller != null)
            {
                controller.Remove();
            }

            yield return null;
        }
    }
}
