/*
 * Adds a component, resolved from its type name, to a target that may be a GameObject, Transform
 * or other Component. The component goes on that target's GameObject, and a target of any other
 * kind throws ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Unity
{
	public class AddComponentSubTask : AbstractSubTask
	{
		public AddComponentSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}

		public override IEnumerator Update ()
		{
			object target = this.GetParameterValue<object>("target");
			string componentName = this.GetParameterValue<string>("componentName");
		
			GameObject targetGO = null;
			
			if (target is GameObject) {
				targetGO = target as GameObject;
			} else if (target is Transform) {
				targetGO = (target as Transform).gameObject;
			}else if (target is Component) {
				targetGO = (target as Component).gameObject;
			}
			
			if (targetGO == null) {
				throw new ArgumentException(string.Format("Target GameObject not found."));
			}
			
			// The GetCustomType extension turns the name into a Type before AddComponent is
			// called.
			targetGO.AddComponent(componentName.GetCustomType());
			
			yield return null;
		}
	}
}
