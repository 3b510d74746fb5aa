/*
 * Spawns one particle effect by its required prefab name through the EffectsManager, completing in
 * one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Effects;

namespace Calnorex.Game.Tasks.Misc
{
	public class AddAndPlayParticlesSubTask : AbstractSubTask
	{
		public AddAndPlayParticlesSubTask (Dictionary<string, ITaskParameter> parameters) : base (parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}

		public override IEnumerator Update ()
		{
			var prefabName = GetParameterValue<string> ("prefabName");
			// container defaults to null and position to Vector3.zero, and both are passed
			// unchanged to SpawnSingleParticle.
			var container = TryGetParameterValue<Transform> ("container", null);
			var position = TryGetParameterValue<Vector3> ("position", Vector3.zero);
            var effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
			effectsManager.SpawnSingleParticle (prefabName, container, position);

			yield return null;
		}
	}
}
