/*
 * Instantiates a particle prefab at a position and can move it to a layer and under a parent
 * container. It then arranges the instance's destruction and either finishes or waits until the
 * effect dies out. Update reads every parameter with a default and hands them to Spawn. Spawn also
 * publishes the created GameObject as the "instance" parameter so later subtasks can read it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Tasks.Misc
{
	public class SpawnSinlgeParticleSubTask : AbstractSubTask
	{
		public SpawnSinlgeParticleSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update ()
		{
			Transform container = TryGetParameterValue<Transform>("container", null);
			Vector3 position = TryGetParameterValue<Vector3>("position", Vector3.zero);
			UnityEngine.Object loadedResource = TryGetParameterValue<UnityEngine.Object>("prefab", null);
			bool waitForCompletion = TryGetParameterValue<bool> ("waitForCompletion", false);
			string layer  = TryGetParameterValue<string> ("layer", string.Empty);
			float scale = TryGetParameterValue<float> ("scale", 1f);
			float autoDestroyTime = TryGetParameterValue<float> ("autoDestroyTime", 0f);
			bool selfDestruct = TryGetParameterValue<bool> ("selfDestruct", true);
			
			ParticleSystem particle = Spawn (container, position, loadedResource, layer, scale, autoDestroyTime, selfDestruct);
			
			if (waitForCompletion) {
				// The do-while yields at least once. It then keeps waiting while the
				// ParticleSystem exists and it or any child system is still alive. If Spawn found
				// no ParticleSystem, the wait ends after one frame.
				do {
					yield return null;
				} while(particle != null && particle.IsAlive (true));
			}
		}

		private ParticleSystem Spawn (Transform container, Vector3 position, UnityEngine.Object particlePrefab,
		                              string layer, float scale, float autoDestroyTime, bool selfDestruct)
		{
			// The prefab must instantiate to a GameObject, otherwise the cast throws. The rotation
			// is always identity.
			var instance = (GameObject)UnityEngine.Object.Instantiate (particlePrefab, position, Quaternion.identity);
			if (!string.IsNullOrEmpty (layer)) {
				instance.SetLayerRecursively(layer);
			}
			SetParameterValue ("instance", instance);
			ParticleSystem particle = instance.GetComponent<ParticleSystem> ();
			if (particle == null) {
				particle = instance.GetComponentInChildren<ParticleSystem> ();
			}
			if (container != null) {
				instance.transform.AttachToParent (container);
			}
			// A positive autoDestroyTime wins; for example, 2 destroys the instance after two
			// seconds and selfDestruct is then ignored. Only with 0 or less does selfDestruct hand
			// the instance to ParticlesDestroyer.
			if (autoDestroyTime > 0) {
				UnityEngine.Object.Destroy (instance, autoDestroyTime);
			} else if (selfDestruct) {
				ParticlesDestroyer.Create(instance, particle, true, 50f);
			}
			return particle;
		}
	}
}
