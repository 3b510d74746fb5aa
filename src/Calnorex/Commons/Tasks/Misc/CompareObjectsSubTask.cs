/*
 * Writes to "result" whether the optional "objectA" and "objectB" parameters refer to the same
 * object, and reports AtOnce as true.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class CompareObjectsSubTask : AbstractSubTask 
	{		
		public CompareObjectsSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}			
		
		public override IEnumerator Update()
		{
			object objectA = this.TryGetParameterValue<object>("objectA", null);
			object objectB = this.TryGetParameterValue<object>("objectB", null);
			// This is reference equality on object, not Equals, so two equal strings held in
			// separate instances give false, while two absent or null values give true.
			SetParameterValue("result", objectA == objectB);
			yield return null;
		}
	}
}
