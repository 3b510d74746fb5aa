using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat.Camera {
	/// <summary>
	/// Turns the combat camera's wobbling on or off in one frame.
	/// </summary>
	public class SetCombatCameraWobblingSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			camera: "$camera", // referência da câmera que será setada
			wobbling: "true" ou "false" // flag pra setar o wobbling true ou false
		*/

		// INICIALIZAÇÃO
		public SetCombatCameraWobblingSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			CombatCameraController camera = GetParameterValue<CombatCameraController>("camera");
			bool wobbling = GetParameterValue<bool>("wobbling");

			camera.SetWobbling(wobbling);

			yield return null;
		}
	}
}
