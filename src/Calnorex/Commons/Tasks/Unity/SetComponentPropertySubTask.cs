/*
 * Sets a named property on a component that is found by type name on a target, using the
 * SetProperty reflection helper. The target may be a Transform, a GameObject or any other
 * Component. The lookup covers that object only, not its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetComponentPropertySubTask : AbstractSubTask {
		public SetComponentPropertySubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			// Get Parameters
			var obj = GetParameterValue<object>("target");
			var componentName = GetParameterValue<string>("componentName");
			var propertyName = GetParameterValue<string>("propertyName");
			var propertyValue = GetParameterValue<object>("propertyValue");

			// Retrieve the component
			Component comp;
			// A target that is neither a Transform nor a GameObject is cast to Component, which
			// throws for other types.
			if (obj is Transform) {
				comp = ((Transform) obj).GetComponent(componentName);
			} else if (obj is GameObject) {
				comp = ((GameObject) obj).GetComponent(componentName);
			} else {
				comp = ((Component) obj).GetComponent(componentName);
			}
			// A missing component stops the task with ArgumentException before any value is set.
			if (comp == null) {
				throw new ArgumentException(String.Format("component {0} not found in object.", componentName));
			}

			comp.SetProperty(propertyName, propertyValue);

			yield return null;
		}
	}
}
