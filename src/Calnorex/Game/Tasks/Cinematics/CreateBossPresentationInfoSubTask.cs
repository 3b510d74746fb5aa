using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat.Cinematics;

namespace Calnorex.Game.Tasks.Cinematics {
	/// <summary>
	/// Builds a BossPresentationInfo from script parameters and publishes it as "cinematicInfo",
	/// ready to be passed as the "info" parameter of a cinematic play step.
	/// </summary>
	public class CreateBossPresentationInfoSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			unitCode: "struct2Boss", // código da unit do combate que será o Idle final de cada troféu que aparecer
			backgroundPath: "Cinematic/BossPresentationBackground_Struct2", // cinemática de background da 
		*/

		// INICIALIZAÇÃO
		public CreateBossPresentationInfoSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			int unitCode = GetParameterValue<int>("unitCode");
			// Level is optional and falls back to 1 when the script does not give one.
			int unitLevel = TryGetParameterValue<int>("unitLevel", 1);
			string backgroundPath = GetParameterValue<string>("backgroundPath");

			TrySetParameterValue("cinematicInfo", new BossPresentationInfo(unitCode, unitLevel, backgroundPath));

			yield return null;
		}
	}
}
