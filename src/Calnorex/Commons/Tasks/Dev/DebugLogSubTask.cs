/*
 * Writes the required "message" parameter to the Unity console through Debug.Log, and reports
 * AtOnce as true.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Dev
{
	public class DebugLogSubTask : AbstractSubTask 
	{		
		public DebugLogSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}			
		
		public override IEnumerator Update()
		{
			object message = this.GetParameterValue<object>("message");
			UnityEngine.Debug.Log(message);
			yield return null;
		}
	}
}
