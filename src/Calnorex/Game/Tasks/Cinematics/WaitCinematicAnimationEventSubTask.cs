using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Waits until the cinematic fires a named animation event, or until it completes, whichever
	/// comes first.
	/// </summary>
	public class WaitCinematicAnimationEventSubTask : Calnorex.Commons.Tasks.AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			cinematic: "$cinematic", // referência da cinemática que tá sendo lidada por outra task
			eventName: "End_Fade", // nome do evento que a animation/cinemática precisa triggar pra seguir a task
		*/

		private string eventName;
		private bool eventCalled;

		// INICIALIZAÇÃO
		public WaitCinematicAnimationEventSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update() {
			// Reset each run so a flag left from an earlier run does not end the wait at once.
			eventCalled = false;

			BaseCinematic cinematic = GetParameterValue<BaseCinematic>("cinematic");
			eventName = GetParameterValue<string>("eventName");

			// Adiciona delegate pra chamar o método de evento de animation quando for disparado
			cinematic.NotifyAnimationEventDelegate = OnAnimationEvent;

			// Espera o evento ser chamado
			while (!cinematic.Completed && !eventCalled) {
				yield return null;
			}
		}

		private void OnAnimationEvent(string eventName) {
			// Se o evento de animation chamado pra cinematica for o mesmo que a task tiver esperando, marca o evento como chamado
			if (this.eventName == eventName) {
				eventCalled = true;
			}
		}
	}
}
