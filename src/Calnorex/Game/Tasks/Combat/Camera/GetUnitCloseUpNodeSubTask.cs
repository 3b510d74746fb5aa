using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat.Camera {
	/// <summary>
	/// Builds a side-on close-up camera node facing a unit's anchor from the side away from the
	/// combat centre.
	/// </summary>
	public class GetUnitCloseUpNodeSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OPCIONAIS DE UNIDADE
			target: "$boss", // Referencia a ActorViewController, ActorController, CombatSquad ou Unit
			anchor: "attack00", // Nome da ancora que serah utilizado como alvo da camera
			
			// OPCIONAIS DE CAMERA
			fov: "40", // fov do closeup
			distance: "6", // distancia da ancora
			positionOffset: "(0.0f, 3.0f, 0.0f)", // Offset aplicado a chamada da ancora
			rotationOffset: "(0.0f, 0.0f, 0.0f)", // Offset aplicado a chamada da ancora
			forcePositionY: "1.5", // Forca o Y a ser igual a esse valor

			// RETORNO
			node: "$node", // nó de câmera da ancora. O offset ja vai estar aplicado
		*/

		// INICIALIZAÇÃO
		public GetUnitCloseUpNodeSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			object target = TryGetParameterValue<object>("target", null);
			float distance = TryGetParameterValue<float>("distance", 8);
			float? fov = TryGetParameterValue<float?>("fov", null);
			string anchorName = TryGetParameterValue<string>("anchor", "chest");
			Vector3 positionOffset = TryGetParameterValue<Vector3>("positionOffset", Vector3.zero);
			Vector3 rotationOffset = TryGetParameterValue<Vector3>("rotationOffset", Vector3.zero);
			float? forcePositionY = TryGetParameterValue<float?>("forcePositionY", null);
			if (target != null) {
				ActorViewController targetView = null;

				if (target is ActorViewController) {
					targetView = target as ActorViewController;
				} else if (target is ActorController) {
					targetView = (target as ActorController).viewController;
				}
				// This is a new if chain, so a squad or Unit overrides anything resolved above;
				// other types leave targetView null and nothing is output.
				if (target is CombatSquad) {
					targetView = (target as CombatSquad).UnitController.viewController;
				} else if (target is Calnorex.Game.Models.Units.Unit) {
					targetView = (target as Calnorex.Game.Models.Units.Unit).squad.UnitController.viewController;
				}

				if (targetView != null) {
					CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
					Transform anchor = targetView.GetAnchor(anchorName);

					// Anchors right of the combat centre give 1, others -1; a unit exactly at
					// centre counts as left.
					int sideOffset = (anchor.position.x > combatManager.CombatCenter.x) ? 1 : -1;

					// Example: anchor x 5, centre x 0, distance 8 gives camera x -3, i.e. the
					// camera is placed toward the centre.
					Vector3 position = anchor.position - new Vector3(distance * sideOffset, 0, 0) + positionOffset;
					if (forcePositionY.HasValue) {
						position.y = forcePositionY.Value;
					}
					// Mirroring the yaw offset keeps the same framing on either side.
					rotationOffset.y *= sideOffset;
					// Yaw 90 or -90 turns the camera along x to face the anchor.
					Vector3 rotation = new Vector3(0, 90 * sideOffset, 0) + rotationOffset;

					SetParameterValue("node", new CombatCameraNode(position, rotation, fov));
				}
			}

			yield return null;
		}
	}
}
