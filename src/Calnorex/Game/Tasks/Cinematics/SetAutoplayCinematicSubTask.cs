/*
 * Sets the static CinematicManager.AutoplayCinematic flag from the required "autoplay" parameter
 * and finishes within one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	public class SetAutoplayCinematicSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			autoplay: "true"
		*/

		// INICIALIZAÇÃO
		public SetAutoplayCinematicSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			bool autoplay = GetParameterValue<bool>("autoplay");

			// The flag is static, so it stays set after this subtask ends. Nothing here restores
			// the previous value.
			CinematicManager.AutoplayCinematic = autoplay;

			yield return null;
		}
	}
}
