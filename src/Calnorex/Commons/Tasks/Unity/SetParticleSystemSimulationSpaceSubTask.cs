/*
 * Switches the particle systems of a source between world and local simulation space. After
 * reading the parameters Update waits one frame, for the reason in the existing comment. It then
 * gathers the systems on a Component or GameObject and its children, or takes a single
 * ParticleSystem, and sets the space on each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetParticleSystemSimulationSpaceSubTask : AbstractSubTask {

		public SetParticleSystemSimulationSpaceSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
			
		public override IEnumerator Update () {
			// Get parameters
			object source = GetParameterValue<object>("source");
			string simulationSpace = GetParameterValue<string>("simulationSpace");
			yield return null; // this wait is needed to let the particles burst and emit first, if any.

			// Perform the logic
			ParticleSystem[] list = null;
			if (source != null) {
				if (source is Component) {
					list = ((Component) source).GetComponentsInChildren<ParticleSystem>();
				} else if (source is GameObject) {
					list = ((GameObject) source).GetComponentsInChildren<ParticleSystem>();
				} else if (source is ParticleSystem) {
					list = new ParticleSystem[] { source as ParticleSystem };
				}

				// An empty array, such as a GameObject with no particle systems, leaves nothing to
				// change.
				if (list != null && list.Length > 0) {
					foreach (var ps in list) {
						// Only the exact string "world" selects world space; any other value,
						// including "World", selects local space.
						ps.simulationSpace = (simulationSpace == "world") ? ParticleSystemSimulationSpace.World : ParticleSystemSimulationSpace.Local;
					}
				}
			}

			yield return null;
		}
	}
}
