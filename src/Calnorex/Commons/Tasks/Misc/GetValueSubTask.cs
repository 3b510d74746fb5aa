/*
 * Reads the member named "propertyName" from the "target" object through ReflectionHelper and
 * writes its value to "output", reporting AtOnce as true. A null or destroyed target makes the
 * step do nothing, and "output" is left as it was.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class GetValueSubTask : AbstractSubTask 
	{
		
		public GetValueSubTask (Dictionary<string, ITaskParameter>  parameters) : base(parameters)
		{			
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update ()
		{
			object target = TryGetParameterValue<object>("target", null);
			
			
			// UnityEngine.Object is checked with Unity's own == operator, so a destroyed object is
			// treated the same as a missing one.
			if ( (target is Object && (Object)target == null) || target == null)
			{
			}
			else
			{
			

				string propertyName = GetParameterValue<string> ("propertyName");
				
				object property = ReflectionHelper.GetProperty (target, propertyName);
				
				// A member that exists but holds null also throws, because it cannot be told apart
				// from a missing member.
				if (property == null) {
					throw new System.NullReferenceException (string.Format ("There is no property with the name [{0}] for [{1}] on Task [{2}]", propertyName, target, Owner));
				}
				
				SetParameterValue ("output", property);
			}
			
			yield return null;
		}
	}
}
