/*
 * Adds the "value" vector to the "target" vector and stores the sum back into "target". For
 * example, (1, 0, 0) plus (0, 2, 0) leaves (1, 2, 0). No object is moved; only the parameter
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Unity
{
	public class AddPositionSubTask : AbstractSubTask
	{
		public AddPositionSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}
	
		public override bool AtOnce ()
		{
			return true;
		}
	
		public override IEnumerator Update ()
		{
			Vector3 target = this.GetParameterValue<Vector3>("target");
			Vector3 value = this.GetParameterValue<Vector3>("value");
			
			SetParameterValue("target", target + value);
			
			yield return null;
		}
	}
}
