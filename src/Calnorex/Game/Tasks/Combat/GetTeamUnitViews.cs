using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tasks.Combat {
	/// <summary>
	/// Publishes the views of a team's living units as an array under "output".
	/// </summary>
	public class GetTeamUnitViews : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			team: "deck/combat/other", // time o qual queremos saber as Units Views, pode ser qualquer possibleUnits

			// OPCIONAIS
			includeNonAttackables: "false", // flag dizendo se incluirá unidades que não atacam normalmente
		*/

		// INICIALIZAÇÃO
		public GetTeamUnitViews(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			object team = GetParameterValue<object>("team");
			// Non-attackables are included by default.
			bool includeNonAttackables = TryGetParameterValue<bool>("includeNonAttackables", true);

			UnitTeam targetTeam = CombatUtils.GetTeam(team, null);

			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");

			ActorViewController[] unitViews = new List<ActorViewController>(CombatUtils.GetUnitsViews(CombatUtils.GetLivingUnits(targetTeam, includeNonAttackables))).ToArray();

			SetParameterValue("output", unitViews);

			yield return null;
		}
	}
}
