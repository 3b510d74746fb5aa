using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat.Cinematics;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Loads a cinematic, publishes its reference and, by default, holds the task until it
	/// completes, letting a cinematic skip skip the whole task.
	/// </summary>
	public class PlayCinematicSubTask : AbstractSubTask {
		CinematicManager cinematic;

		/*********** PARAMETROS ************/
		/*
			// OPCIONAIS
			cinematicPath: "Cinematic/BossIntroCinematic_Demon", // caminho da cinemática a ser carregada, se nimaguem informar um cinematicInfo a ser usado
			info: "$cinematicInfo" // informações da cinemática
				unitCode: "demon_struct2", // id da unit para troféu da cinemática (obrigatorio pra cine de apresentação de boss!)
			waitForCompletion: false, se usado true, espera o completion
			skipTaskOnCinematicSkip: false, se for usar true, precisa informar o SkipTaskOnCinematicSkipSubTask ANTES ESSA SUBTASK!!! Se usar true, pode ser skipada antes de terminar

			// RETORNO (pode ser um parametro a ser passado pra dentro)
			cinematic: "$cinematic", // referência da controller da cinemática sendo carregada (chamar .Cinematic pra pegar o controller)
		*/

		// INICIALIZAÇÃO
		public PlayCinematicSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update() {
			string cinematicPath = TryGetParameterValue<string>("cinematicPath", null);
			// An explicit "info" takes priority; the path is only used to build a default info
			// when none is given.
			CinematicInfo info = TryGetParameterValue<CinematicInfo>("info", new CinematicInfo(cinematicPath));
			bool waitForCompletion = TryGetParameterValue<bool>("waitForCompletion", true);
			// Both flags default to true, so a plain call waits for completion and forwards skips
			// to the owner task.
			bool skipTaskOnCinematicSkip = TryGetParameterValue<bool>("skipTaskOnCinematicSkip", true);

			cinematic = CinematicManager.LoadCinematic(info);

			// Wait for cinemtic loading
			while (cinematic.Loading) {
				yield return null;
			}

			// Adiciona skip da task pro event da cinemática se pedido
			if (skipTaskOnCinematicSkip) {
				cinematic.Cinematic.OnSkipped.AddHandler(HandleOnSkipped);
			}

			// Retorna referencia da cinemática se necessário
			TrySetParameterValue("cinematic", cinematic.Cinematic);

			// With waitForCompletion false the step ends right after loading and the cinematic
			// keeps playing on its own.
			if (waitForCompletion) {
				while (!cinematic.Completed) {
					yield return null;
				}
			}
		}

		public override void Skip() {
			base.Skip();

			// Null when Skip arrives before Update has started loading; then there is nothing to
			// skip.
			if (cinematic != null) {
				// Pula a cinematica carregada
				cinematic.Cinematic.OnSkippPressed();
			}
		}

		private void HandleOnSkipped(object sender, CinematicEventArgs e) {
			// The handler removes itself first so a second skip event does not skip the owner
			// twice.
			cinematic.Cinematic.OnSkipped.RemoveHandler(HandleOnSkipped);

			Debug.Log("Cinematic skipped! Skipping this task...");

			Owner.Skip();
		}
	}
}
