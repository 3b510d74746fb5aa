/*
 * Renames a GameObject, or the GameObject behind a Component, to the "name" parameter, with
 * "_undef" as the default. Setting name on a Component renames its GameObject, because Unity keeps
 * one name for both. Null and other types are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetGameObjectNameSubTask : AbstractSubTask {
		public SetGameObjectNameSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			var target = TryGetParameterValue<Object>("gameObject", null);
			var name = TryGetParameterValue<string>("name", "_undef");

			if (target is GameObject) {
				(target as GameObject).name = name;
			} else if (target is Component) {
				(target as Component).name = name;
			}

			yield return null;
		}
	}
}
