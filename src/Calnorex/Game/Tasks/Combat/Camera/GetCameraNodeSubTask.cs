/*
 * Looks up a named camera node in the combat terrain view settings. It optionally shifts the node
 * by an offset and writes it to the "node" parameter, all within one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Combat;

namespace Calnorex.Game.Tasks.Combat.Camera {
	public class GetCameraNodeSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public GetCameraNodeSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			string nodeName = GetParameterValue<string>("name");

			// Offset do node
			Vector3? offset = TryGetParameterValue<Vector3?>("offset", null);

			// Pega settings de câmera
			CombatTerrainsViewSettings cameraDefs = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

			// Pega nó da câmera do def deste terreno
			CombatCameraNode node = cameraDefs.NodesDefinition.GetNode(nodeName);
			// If no node matches the name, "node" is not written at all. A later step then reads
			// whatever value that parameter already held.
			if (node != null) {
				if (offset != null) {
					// GetOffsetted returns the node used from here on. It runs only when an offset
					// was supplied, because that parameter defaults to null.
					node = node.GetOffsetted(offset.Value);
				}

				SetParameterValue("node", node);
			}

			yield return null;
		}
	}
}
