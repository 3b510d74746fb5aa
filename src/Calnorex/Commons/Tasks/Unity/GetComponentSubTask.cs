/*
 * Looks up a component by type name on a source object and stores it in the "output" parameter.
 * The source is reduced to its GameObject, an optional "childPath" moves the search down to a
 * descendant, and GetCustomType turns the name into a Type. GetComponentInChildren then searches
 * that object and its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Unity {
	public class GetComponentSubTask : AbstractSubTask {
		public GetComponentSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			var source = GetParameterValue<object>("source");
			var componentName = GetParameterValue<string>("componentName");
			var childPath = TryGetParameterValue<String>("childPath", null);

			GameObject targetGO = null;
			if (source is GameObject) {
				targetGO = source as GameObject;
			} else {
				// Any source other than a GameObject must be a Component, because the cast throws
				// for other types.
				targetGO = ((Component) source).gameObject;
			}
			if (targetGO != null) {
				// childPath
				// Use for example to get the Animator component in an object with several nested objects
				if (!String.IsNullOrEmpty(childPath)) {
					// The path is relative to targetGO: "Body/Model" finds Model under Body. A
					// path that matches nothing gives a null Transform, and reading its gameObject
					// then throws.
					targetGO = targetGO.transform.FindChild(childPath).gameObject;
				}
				SetParameterValue("output", targetGO.GetComponentInChildren(componentName.GetCustomType()));
			}
			yield return null;
		}
	}
}
