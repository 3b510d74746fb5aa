/*
 * Joins the required "prefix" and "suffix" strings and stores the joined string as the "result"
 * parameter, reporting AtOnce as true.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class ConcatStringsSubTask : AbstractSubTask 
	{		
		public ConcatStringsSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}			
		
		public override IEnumerator Update()
		{
			string prefix = this.GetParameterValue<string>("prefix");
			string suffix = this.GetParameterValue<string>("suffix");
			// String concatenation treats null as empty, so "ab" with a null suffix gives "ab".
			TrySetParameterValue("result", prefix + suffix);
			yield return null;
		}
	}
}
