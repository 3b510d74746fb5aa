/*
 * Instantiates a prefab after an optional delay, either cloning a given "original" Transform or
 * loading one by name through AssetsManager. Update reads its parameters first and then waits
 * frame by frame for the delay. It then clones, parents and optionally schedules destruction, and
 * publishes the clone as "prefab". GetInitialDelay picks a fixed or random delay, and
 * GetPrefabName can be overridden.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Unity;
using log4net;
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;

namespace Calnorex.Commons.Tasks.Unity
{
	public class CreateDelayedPrefabSubTask : AbstractSubTask
	{
		
		private float initialDelay;
		
		public CreateDelayedPrefabSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}
		
		/// <summary>
		/// False here, matching an Update that can span many frames while the delay elapses.
		/// </summary>
		public override bool AtOnce ()
		{
			return false;
		}
		
		public override IEnumerator Update ()
		{
			string prefabName = GetPrefabName();
			Transform original = TryGetParameterValue("original", (Transform) null);
			object root = TryGetParameterValue<object> ("root", null);
			bool usesAnchor = TryGetParameterValue ("usesAnchor", false);
			string rootAnchor = TryGetParameterValue ("rootAnchor", (string) null);
			
			float? destroyTime = null;
			if (HasParameterValue ("destroyTime")) {
				destroyTime = GetParameterValue<float>("destroyTime");
			}
			
			initialDelay = GetInitialDelay ();
			if (initialDelay > 0) {
				var startTime = Time.time;
				// Measured with Time.time, yielding once per frame while the elapsed time is at
				// most the delay.
				while (Time.time - startTime <= initialDelay) {
					yield return null;
				}
			}

			Transform originalTransform = null;
			// An "original" Transform takes precedence over prefabName; with neither, nothing is
			// created but the coroutine still completes.
			if (original == null){
				if (!string.IsNullOrEmpty (prefabName)) {
					originalTransform = AssetsManager.LoadPrefab<Transform> (prefabName);
				}
			} else {
				originalTransform = original;
			}
			
			if (originalTransform != null) {
				Transform child = null;
				
				// Either parameter selects the positioned Instantiate; the missing one falls back
				// to zero or identity.
				if (HasParameterValue ("position") || HasParameterValue("rotation")) {
					Vector3 position = TryGetParameterValue("position", Vector3.zero);
					Quaternion rotation = TryGetParameterValue("rotation", Quaternion.identity);
					child = Object.Instantiate(originalTransform, position, rotation) as Transform;
				} else {
					child = Object.Instantiate(originalTransform) as Transform;
				}
				
				if (root != null) {
					Transform parentTransform = null;
					// An actor anchor is used only when usesAnchor is true and rootAnchor is
					// non-empty; otherwise a Component or GameObject root supplies its own
					// transform.
					if (root is ActorViewController && usesAnchor && !string.IsNullOrEmpty (rootAnchor)) {
						parentTransform = (root as ActorViewController).GetAnchor (rootAnchor);
					} else if (root is Component) {
						parentTransform = (root as Component).transform;
					} else if (root is GameObject) {
						parentTransform = (root as GameObject).transform;
					}
					UnityUtils.AttachToParent (child, parentTransform);
				}
				
				if (destroyTime != null) {
					Object.Destroy (child.gameObject, destroyTime.Value);
				}

				TrySetParameterValue ("prefab", child);
			}
			yield return null;
		}

		protected virtual string GetPrefabName() 
		{
			return TryGetParameterValue<string>("prefabName", null);
		}

		private float GetInitialDelay() {
			// rndMax holds the "initialDelayMin" value and rndMin the "initialDelayMax" value,
			// passed to Range in that order. Both must be present for a random delay; otherwise
			// the fixed "initialDelay" is used, defaulting to 0.
			float? rndMax = TryGetParameterValue<float?> ("initialDelayMin", null);
			float? rndMin = TryGetParameterValue<float?> ("initialDelayMax", null);
						
			if (rndMax != null && rndMin != null) {
				return RandomUtils.Default.Range(rndMax.Value, rndMin.Value);
			} else {			
				return TryGetParameterValue<float>("initialDelay", 0);
			}
		}
	}
}
