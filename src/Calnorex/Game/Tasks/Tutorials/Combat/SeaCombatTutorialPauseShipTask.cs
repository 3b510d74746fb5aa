/*
 * Sets the Paused flag of one ship in the sea combat manager from the required pause parameter,
 * then yields once and ends.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Tasks.Tutorials;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.Tasks.Tutorials.Combat
{
	public class SeaCombatTutorialPauseShipTask : AbstractSubTask
	{
		public SeaCombatTutorialPauseShipTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			SeaCombatManager combat = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
			bool pause = GetParameterValue<bool>("pause");
			// setUser is optional and defaults to true, so without it the user's ship is affected;
			// false targets the opponent's ship instead.
			bool setUser = TryGetParameterValue<bool>("setUser", true);
			if (setUser) {
				combat.userShip.Paused = pause;
			} else {
				combat.opponentShip.Paused = pause;
			}
			yield return null;
		}
	}
}
