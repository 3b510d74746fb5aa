/*
 * Sets a named property on the "target" object through ReflectionHelper, does nothing when there
 * is no target, and finishes after one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	///Set a property's value.
	/// </summary>
	public class SetValueSubTask : AbstractSubTask
	{
		public SetValueSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			object target = TryGetParameterValue<object>("target", null);
			// Unity's overloaded == makes a destroyed UnityEngine.Object compare equal to null, so
			// both a missing target and a destroyed one skip the write. propertyName and value are
			// only read when a target is present.
			if(!(target is UnityEngine.Object && (UnityEngine.Object)target == null || target == null)) {
				String propertyName = GetParameterValue<String>("propertyName");
				object value = GetParameterValue<object>("value");
				ReflectionHelper.SetProperty(target, propertyName, value);
			}
			
			yield return null;
		}
	}
}
