/*
 * Collects the squads of living units in a team and publishes them as "output". It also sets
 * "first" and "last" in list order, and the squads with the largest and smallest z position as
 * "furthest" and "closest". When found, it sets a hero squad and a squad tagged "boss". The team
 * parameter is resolved through CombatUtils.GetTeam, and includeNonAttackables defaults to true
 * when absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tasks.Combat {
	public class GetTeamSquadsSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			team: "left/right/cod_do_time", // time o qual queremos saber as sqadrons, pode ser qualquer possibleUnits

			// OPCIONAIS
			includeNonAttackables: "false", // flag dizendo se incluirá unidades que não atacam normalmente
		*/

		// INICIALIZAÇÃO
		public GetTeamSquadsSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			object team = GetParameterValue<object>("team");
			bool includeNonAttackables = TryGetParameterValue<bool>("includeNonAttackables", true);
		
			UnitTeam targetTeam = CombatUtils.GetTeam(team, null);

			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");

			List<CombatSquad> squads = new List<CombatSquad>(CombatUtils.GetUnitsSquads(CombatUtils.GetLivingUnits(targetTeam, includeNonAttackables)));
			TrySetParameterValue("output", squads.ToArray());
			// With no squads, only the empty "output" array is set and the other parameters are
			// left untouched.
			if (squads.Count > 0) {
				TrySetParameterValue("first", squads[0]);
				TrySetParameterValue("last", squads[squads.Count-1]);

				CombatSquad furthest = squads[0];
				CombatSquad closest = squads[0];
				CombatSquad hero = null;
				CombatSquad boss = null;
				foreach (CombatSquad squad in squads) {
					// The else-if loses nothing. Both trackers start at the first squad, and
					// closest never has a larger z than furthest, so a squad beyond furthest
					// cannot also be nearer than closest. With a single squad, both name it.
					if (squad.GetPosition().z > furthest.GetPosition()	.z) {
						furthest = squad;
					} else if (squad.GetPosition().z < closest.GetPosition().z) {
						closest = squad;
					}

					// If several squads qualify, the last one in the list wins, for hero and for
					// boss alike.
					if (squad.IsHero) {
						hero = squad;
					}

					if (squad.UnitViewDef.Tags.Contains("boss")) {
						boss = squad;
					}
				}

				TrySetParameterValue("furthest", furthest);
				TrySetParameterValue("closest", closest);

				if (hero != null) {
					TrySetParameterValue("hero", hero);
				}
				if (boss != null) {
					TrySetParameterValue("boss", boss);
				}
			}

			yield return null;
		}
	}
}
