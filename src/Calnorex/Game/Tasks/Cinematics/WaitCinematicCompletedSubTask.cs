using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Holds the task every frame until the given cinematic reports Completed; it never times out.
	/// </summary>
	public class WaitCinematicCompletedSubTask : Calnorex.Commons.Tasks.AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			cinematic: "$cinematic", // referência da cinemática que tá sendo lidada por outra task
		*/

		// INICIALIZAÇÃO
		public WaitCinematicCompletedSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update() {
			BaseCinematic cinematic = GetParameterValue<BaseCinematic>("cinematic");

			while (!cinematic.Completed) {
				yield return null;
			}
		}
	}
}
