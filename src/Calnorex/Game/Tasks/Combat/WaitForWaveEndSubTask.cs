/*
 * Checks once per frame whether the combat manager reports the wave as completed, and ends when it
 * does.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Tasks.Combat
{
	public class WaitForWaveEndSubTask : AbstractSubTask
	{
		public WaitForWaveEndSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			CombatManager combatManager = Commons.Injection.Context.Instance.GetObject<CombatManager>("combatManager");
            // If the wave is already complete, the loop is skipped and the task ends without
            // yielding.
            while (!combatManager.IsWaveCompleted())
            {
                yield return null;
            }
		}
	}
}
