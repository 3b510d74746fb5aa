using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	/// Writes true to "result" when "target" is null.
	/// </summary>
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
			// The second test only runs when target is null, so it cannot make hasValue true.
			bool hasValue = (target != null) || (target  as UnityEngine.Object != null);
			SetParameterValue("result", (! hasValue));
			yield return null;
		}
	}
}
