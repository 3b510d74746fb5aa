using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils;
using static Calnorex.Commons.Utils.View.Easing;
using Calnorex.Game.Combat;
using Calnorex.Game.Settings.Combat;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Calnorex.Game.Tasks.Combat.Camera {
	/// <summary>
	/// Moves the combat camera to a node given by settings name or directly, optionally offset, and
	/// waits for the move to finish.
	/// </summary>
	public class MoveCombatCameraSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			camera: "$camera", // referência da câmera que será movida

			// OPCIONAIS
			time: "2", // tempo para movimentação
			target: "intro_boss_overview", // nome da câmera no setting target a ser movida ou node da camera
			offset: "0,50,50", // offset representando a mudança de posição
			mainNode: "true", // flag para o setter target (apenas quando recebe um string como parametro para existir este campo)
			traslationEasing: "EaseType.EaseInOutExpo", // easing da translação a atingir
			rotationEasing: "EaseType.EaseInOutExpo", // easing da rotação a atingir
			fovEasing: "EaseType.EaseInOutExpo", // easing do fovzinho a atingir
		*/

		// INICIALIZAÇÃO
		public MoveCombatCameraSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override IEnumerator Update() {
			CombatCameraController camera = GetParameterValue<CombatCameraController>("camera");
			object target = TryGetParameterValue<object>("target", null);
			float? time = TryGetParameterValue<float?>("time", null);
			Vector3? offset = TryGetParameterValue<Vector3?>("offset", null);

			// Tipo do move do node
			bool mainNode = TryGetParameterValue<bool>("mainNode", false);
			// Easings are passed as names; the default is EaseNone for all three.
			string traslationEasing = TryGetParameterValue<string>("traslationEasing", EaseType.EaseNone.ToString());
			string rotationEasing = TryGetParameterValue<string>("rotationEasing", EaseType.EaseNone.ToString());
			string fovEasing = TryGetParameterValue<string>("fovEasing", EaseType.EaseNone.ToString());

			// With no target, or a name not found in the settings, the step ends without moving
			// the camera.
			if (target != null) {
				CombatCameraNode targetNode = null;

				if (target is string) {
					CombatTerrainsViewSettings cameraDefs = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

					// Pega definição da câmera especificada
					targetNode = cameraDefs.NodesDefinition.GetNode(target as string);
				} else if (target is CombatCameraNode) {
					targetNode = target as CombatCameraNode;
				}

				// Se achou o nó pelo parametro pra mover a camera pra ele
				if (targetNode != null) {
					// The offset is applied to the resolved node, whether it came from settings or
					// was passed in.
					if (offset != null) {
						targetNode = targetNode.GetOffsetted(offset.Value);
					}

					// A null time is passed through, leaving the duration to the camera.
					IEnumerator moving = camera.Move(targetNode, time, traslationEasing, rotationEasing, fovEasing, mainNode);
					// The move is driven by hand one step per frame so this task completes only
					// when the move does.
					while (moving.MoveNext()) {
						yield return null;
					}

					// One extra frame after the move ends before the step finishes.
					yield return null;
				}
			}
		}
	}
}
