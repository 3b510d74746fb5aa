using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Switches an already loaded cinematic to a named animation state and finishes in the same
	/// frame without waiting for it to end.
	/// </summary>
	public class PlayCinematicAnimationSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			cinematic: "$cinematic", // referência da cinemática a ser tocada
			animationName: "Curvatura_Apresentar", // nome do estado/animação a ser tocada
		*/

		// INICIALIZAÇÃO
		public PlayCinematicAnimationSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			BaseCinematic cinematic = GetParameterValue<BaseCinematic>("cinematic");

			string animationName = GetParameterValue<string>("animationName");

			// The cinematic must already be loaded by an earlier step; a missing reference fails
			// here.
			cinematic.PlayAnimation(animationName);

			yield return null;
		}
	}
}
