/*
 * Fetches an object from the Context singleton by the required "refId" string and passes it on as
 * the "output" parameter, reporting AtOnce as true.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class ContextGetObjectTask : AbstractSubTask 
	{		
		public ContextGetObjectTask (Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}			
		
		public override IEnumerator Update()
		{
			string refId = this.GetParameterValue<string>("refId");
			object result = Context.Instance.GetObject<object>(refId);
			TrySetParameterValue("output", result);
			yield return null;
		}
	}
}
