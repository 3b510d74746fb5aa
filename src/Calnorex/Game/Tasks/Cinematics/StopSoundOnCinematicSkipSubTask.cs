using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// When the cinematic is skipped, stops a given sound with the given fade, so music started by
	/// the script does not outlive the skipped scene.
	/// </summary>
	public class StopSoundOnCinematicSkipSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			cinematic: "$cinematic", // referência da controller da cinematica já carregada antes por uma SubTask

			// OPCIONAIS, AMBAS TEM QUE SER FORNECIDAS PARA PARAR O SOM DA MELHOR FORMA!
			sound: "$soundRef", // referência da Sound que a task/cinemática está tentando parar
			fadeTime: "0.5", // tempo de fade que a task/cinemática está usando pra parar o som
		*/

		private Sound sound;
		private float fadeTime;
		private BaseCinematic cinematic;

		// INICIALIZAÇÃO
		public StopSoundOnCinematicSkipSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			cinematic = GetParameterValue<BaseCinematic>("cinematic");
			sound = TryGetParameterValue<Sound>("sound", null);
			// With no fade time given the sound is stopped with a 0 fade.
			fadeTime = TryGetParameterValue<float>("fadeTime", 0f);

			// Adiciona evento de skip
			cinematic.OnSkipped.AddHandler(HandleOnSkipped);

			yield return null;
		}

		private void HandleOnSkipped(object sender, CinematicEventArgs e) {
			// Remove evento de skip
			cinematic.OnSkipped.RemoveHandler(HandleOnSkipped);

			// Se mandaram o som da cine, para o som com o fade (se mandado)
			if (sound != null) {
				sound.StopWithFadeOut(fadeTime);
			}
		}
	}
}
