using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tasks.Combat {
	/// <summary>
	/// Finds the first squad whose unit controller is exactly the named class and publishes that
	/// controller.
	/// </summary>
	public class GetUnitControllerSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OPCIONAIS
			squads: "$squads", // squadrons na qual queremos procurar a controller com o tipo procurado
			className: "Module.Assembly.ClassController" // nome completo da classe que estamos procurando
		*/

		// INICIALIZAÇÃO
		public GetUnitControllerSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			string className = GetParameterValue<string>("className");

			if (!string.IsNullOrEmpty(className)) {
				// The name must resolve through Type.GetType, so types outside the calling
				// assembly need an assembly-qualified name; unresolved names output nothing.
				Type classType = Type.GetType(className);
				if (classType != null) {
					CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");

					// Percorre squadrons da entrada ou todas as squadrons do battle no momento
					CombatSquad[] squads = TryGetParameterValue<CombatSquad[]>("squads", combatManager.SquadsManager.Squads.ToArray());
					foreach (CombatSquad squad in squads) {
						// se o tipo da controller é o que procuramos, temos a controller
						if (squad.UnitController.GetType() == classType) {
							SetParameterValue("controller", squad.UnitController);
							break;
						}
					}
				}
			}

			yield return null;
		}
	}
}
