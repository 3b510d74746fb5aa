/*
 * Passes a particle system and its GameObject, together with the required "timeout", to
 * ParticlesDestroyer.Create. Update accepts a Component, a GameObject or a ParticleSystem as
 * "source" and derives the system and the GameObject from it. When no particle system is found
 * nothing is registered and the task only yields once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;


namespace Calnorex.Commons.Tasks.Unity {
	public class DestroyParticlesOnDead : AbstractSubTask {
		public DestroyParticlesOnDead (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return false;
		}

		public override IEnumerator Update () {
			// Get parameters
			object source = GetParameterValue<object>("source");
			float timeout = GetParameterValue<float>("timeout");

			// Perform the logic
			if (source != null) {
				ParticleSystem mainPS = null;
				GameObject sourceGO = null;
				// GetComponentInChildren searches the object itself before its children, so a
				// system on the source's own object is chosen over any below it.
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
					ParticlesDestroyer.Create(sourceGO, mainPS, true, timeout);
				}
			}
			yield return null;
		}
	}
}
