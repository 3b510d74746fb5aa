/*
 * Activates or deactivates a target GameObject according to the required "active" flag. The target
 * can be given directly or through any of its Components. A null target is skipped, and a
 * Component is replaced by its GameObject before the cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetActiveSubTask : AbstractSubTask {
		public SetActiveSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			object target = TryGetParameterValue<object>("target", null);
			bool active = GetParameterValue<bool>("active");
			if (target != null) {
				if (target is Component) {
					target = ((Component) target).gameObject;
				}
				// The check uses Unity's overloaded equality, which also treats a destroyed
				// GameObject as null.
				if ((GameObject) target != null) {
					((GameObject) target).SetActive(active);
				}
			}
			yield return null;
		}
	}
}
