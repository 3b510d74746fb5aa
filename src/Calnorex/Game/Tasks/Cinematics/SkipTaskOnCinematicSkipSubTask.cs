using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Hooks a loaded cinematic's skip event so skipping it skips the owner task; it must run
	/// before the steps that should be cut short.
	/// </summary>
	public class SkipTaskOnCinematicSkipSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			cinematic: "$cinematic", // referência da controller da cinematica já carregada antes por uma SubTask
		*/

		private BaseCinematic cinematic;

		// INICIALIZAÇÃO
		public SkipTaskOnCinematicSkipSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			cinematic = GetParameterValue<BaseCinematic>("cinematic");

			// Adiciona evento de skip
			cinematic.OnSkipped.AddHandler(HandleOnSkipped);

			yield return null;
		}

		private void HandleOnSkipped(object sender, CinematicEventArgs e) {
			// Remove evento de skip
			cinematic.OnSkipped.RemoveHandler(HandleOnSkipped);

			Debug.Log("Cinematic skipped! Skipping this task...");

			Owner.Skip();
		}
	}
}
