/*
 * Sets "result" to true when the optional "target" is missing, null or a destroyed Unity object,
 * and reports AtOnce as true.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class IsNullSubTask : AbstractSubTask 
	{
		public IsNullSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{			
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update()
		{
			object target = this.TryGetParameterValue<object>("target", null);
			// Unity objects use Unity's own null test, so destroyed objects count as null.
			bool hasValue = (target is UnityEngine.Object) ? (target  as UnityEngine.Object != null) : (target != null);
			// A destroyed GameObject gives true, and any live object or non-null value gives
			// false.
			SetParameterValue("result", (! hasValue));
			yield return null;
		}
	}
}
