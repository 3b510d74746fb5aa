/*
 * Chains projectiles along an ordered array of combat unit controllers. For each consecutive pair
 * it builds a configured "ChainProjectile" task, with the earlier unit's view as source and the
 * later unit as target. It then runs these tasks strictly one after another. With a null array or
 * fewer than two controllers, no task is created and the subtask ends at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Combat;

namespace Calnorex.Game.Tasks.Combat {
	public class ChainProjectileSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public ChainProjectileSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override IEnumerator Update() {
			AttackResult attackResult = GetParameterValue<AttackResult>("attackResult");
			CombatUnitController[] controllers = GetParameterValue<CombatUnitController[]>("controllers");
			string prefabName = GetParameterValue<string>("prefabName");

			// retorna se não tiver pelo menos dois targets de ataque
			if (controllers == null || controllers.Length < 2) {
				yield break;
			}

			TaskConfiguredManager taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");

			// percorre target por target
			List<ITask> chainLightningTasks = new List<ITask>();
			// Starting at 1 gives Length - 1 links. For example, controllers [A, B, C] produce the
			// links A to B and B to C.
			for (int i = 1; i < controllers.Length; i++) {
				CombatUnitController sourceController = controllers[i-1];
				CombatUnitController targetController = controllers[i];

				// cria a task e adiciona a lista de expecting
				chainLightningTasks.Add(
					taskConfiguredManager.Create("ChainProjectile", new {
						attackResult = attackResult,
						target = targetController,
						source = sourceController.viewController,
						targetView = targetController.viewController,
						parentTransform = ItemsRootController.Instance.transform,
						prefabName = prefabName
					})
				);
			}

			// lida com as tasks sendo disparadas
			TaskStatus currentChainStatus = null;
			// Only one chain task runs at a time. The head of the list is executed when no status
			// is pending, and it is removed once its status reports Completed. A link that
			// completes in the frame it started is seen right away, but the next link only starts
			// on the following frame.
			while (chainLightningTasks.Count > 0) {
				if (currentChainStatus == null) {
					currentChainStatus = taskManager.Execute(chainLightningTasks[0], string.Empty);
				}

				// se completou, remove a chain atual da lista de esperadas
				if (currentChainStatus.Completed) {
					chainLightningTasks.RemoveAt(0);
					currentChainStatus = null;
				}

				yield return null;
			}
		}
	}
}
