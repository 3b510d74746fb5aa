using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat {
	/// <summary>
	/// Wraps a single destination into a one-node walk path and publishes it as "path".
	/// </summary>
	public class CreateWalkPathSubTask : AbstractSubTask {
		/*********** PARAMETROS ************/
		/*
			// OBRIGATÓRIOS
			targetPosition: "$possiblePositions", // posição de destino da movimentação
			speed: "3", // velocidade de movimentação até o ponto de movimentação
			animation: "melee_run", // animação de movimentação

			// OPCIONAIS
			curve: "boss_walking_curved", // curva de animação que deve ser usada caso tenha ajuste de altura

			// RETORNO
			path: "$path", // caminho de movimentação criado
		*/

		// INICIALIZAÇÃO
		public CreateWalkPathSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {

		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			Vector3 targetPosition = GetParameterValue<Vector3>("targetPosition");
			float speed = GetParameterValue<float>("speed");
			string animation = GetParameterValue<string>("animation");
			// An empty curve name means no height curve is used.
			string curve = TryGetParameterValue<string>("curve", string.Empty);

			List<Vector3> positions = new List<Vector3>() {
				targetPosition
			};

			WalkPath path = WalkPath.Create(positions, speed, animation, curve);

			SetParameterValue("path", path);

			yield return null;
		}
	}
}
