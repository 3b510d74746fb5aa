/*
 * Maps an array of combat unit controllers to their FeetPosition values and writes them to
 * "output" in input order, within one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;

namespace Calnorex.Game.Tasks.Combat {
	public class GetUnitsFeetPositionsSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public GetUnitsFeetPositionsSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update () {
			CombatUnitController[] units = GetParameterValue<CombatUnitController[]>("units");
			
			// The list is typed object, so "output" is an object array rather than a typed
			// position array.
			List<object> positions = new List<object>();
			foreach (CombatUnitController unit in units) {
				positions.Add(unit.FeetPosition);
			}
			
			SetParameterValue("output", positions.ToArray());

			yield return null;
		}
	}
}
