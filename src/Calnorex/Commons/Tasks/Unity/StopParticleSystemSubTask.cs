/*
 * Stops the first particle system found on a source and can then hand it to ParticlesDestroyer.
 * Update resolves a Component, GameObject or ParticleSystem source into a system and its
 * GameObject. When "destroyOnDead" is true it passes both, with "timeout" (default 0), to
 * ParticlesDestroyer.Create.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Tasks.Unity {
	public class StopParticleSystemSubTask : AbstractSubTask {
		public StopParticleSystemSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return false;
		}

		public override IEnumerator Update () {
			// Get parameters
			object source = GetParameterValue<object>("source");
			bool destroyOnDead = TryGetParameterValue("destroyOnDead", false);
			var timeout = TryGetParameterValue("timeout", 0F);

			// Perform the logic
			if (source != null) {
				ParticleSystem mainPS = null;
				GameObject sourceGO = null;
				// GetComponentInChildren checks the source's own object first, so a system on that
				// object is chosen over any below it.
				if (source is Component) {
					mainPS = ((Component) source).GetComponentInChildren<ParticleSystem>();
					sourceGO = ((Component) source).gameObject;
				} else if (source is GameObject) {
					mainPS = ((GameObject) source).GetComponentInChildren<ParticleSystem>();
					sourceGO = (GameObject) source;
				} else if (source is ParticleSystem) {
					mainPS = source as ParticleSystem;
					sourceGO = ((ParticleSystem) source).gameObject;
				}
				if (mainPS != null) {
					// Passing true also stops the child particle systems of mainPS, not only
					// mainPS itself.
					mainPS.Stop(true);

					if (destroyOnDead) {
						ParticlesDestroyer.Create(sourceGO, mainPS, true, timeout);
					}
				}
			}

			yield return null;
		}
	}
}
