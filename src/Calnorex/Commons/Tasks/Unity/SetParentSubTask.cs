/*
 * Re-parents the "target" Transform under "root". With "maintainPosition" true the work goes to
 * UnityUtils.AttachToParent. Otherwise the parent property is assigned directly, which in Unity
 * keeps the world position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetParentSubTask : AbstractSubTask {

		public SetParentSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			Transform target = GetParameterValue<Transform>("target");
			Transform root = GetParameterValue<Transform>("root");
			// Defaults to false, so the direct assignment is the usual path.
			bool mantainPosition = TryGetParameterValue("maintainPosition", false);

			if (mantainPosition) {
				UnityUtils.AttachToParent(target, root);
			} else {
				target.parent = root;
			}

			yield return null;
		}
	}
}
