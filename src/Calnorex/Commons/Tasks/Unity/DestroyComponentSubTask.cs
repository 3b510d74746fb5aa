/*
 * Destroys the first component of a named type found on a source GameObject or Component or its
 * children, and does nothing when none is found.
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
	public class DestroyComponentSubTask : AbstractSubTask
	{
		public DestroyComponentSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update ()
		{
			object source = GetParameterValue<object>("source");
			string componentName = GetParameterValue<string>("componentName");
		
			Component component = null;
			
			// Type.GetType follows .NET rules, so a type outside the calling assembly and mscorlib
			// needs an assembly-qualified name.
			Type componentType = Type.GetType(componentName);
			
			if (source is GameObject){
				component = (source as GameObject).GetComponentInChildren(componentType);
			} else {
				component = (source as Component).GetComponentInChildren(componentType);
			}
			
			if (component != null) {
				Component.DestroyObject(component);
			}
			
			yield return null;
		}
	}
}
