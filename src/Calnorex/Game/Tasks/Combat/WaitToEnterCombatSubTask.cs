/*
 * Ends once the combat manager's EnteringCombat flag is false, checking it once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;


namespace Calnorex.Game.Tasks.Combat
{
	public class WaitToEnterCombatSubTask : AbstractSubTask
	{
		public WaitToEnterCombatSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override bool AtOnce()
		{
			return false;
		}

		public override IEnumerator Update()
		{
			CombatManager combatManager = Commons.Injection.Context.Instance.GetObject<CombatManager>("combatManager");
			// When the flag is already false at the first check, the task ends without yielding a
			// frame.
			while (combatManager.EnteringCombat)
			{
				yield return null;
			}
		}
	}
}
