/*
 * Resolves the named type once, then goes through each entry of the "sources" array. For every
 * GameObject or Component source, it destroys the first matching component on that source or its
 * children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Unity
{
	public class DestroyComponentsSubTask : AbstractSubTask
	{
		public DestroyComponentsSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}
	
		public override bool AtOnce ()
		{
			return true;
		}
	
		public override IEnumerator Update ()
		{
			object[] objects = GetParameterValue<object[]> ("sources");
			string componentName = GetParameterValue<string>("componentName");
		
			Type componentType = Type.GetType(componentName);
			
			foreach (object source in objects) {
				
				Component component = null;
							
				if (source is GameObject) {
					component = (source as GameObject).GetComponentInChildren (componentType);
				} else {
					// A source that is not a GameObject must be a Component; otherwise as yields
					// null and this call throws NullReferenceException.
					component = (source as Component).GetComponentInChildren (componentType);
				}
				
				if (component != null) {
					Component.DestroyObject (component);
				}
			}
			
			yield return null;
		}
	}
}
