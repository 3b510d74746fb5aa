using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace Calnorex.Commons.Tasks.Unity
{
	/// <summary>
	/// This sub task multiplies the values of the given target with the values of the given vector3.
	/// </summary>
	public class MultiplyPositionSubTask : AbstractSubTask
	{			
		
		public MultiplyPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters){}
		
		
		public override bool AtOnce()
		{
			return true;
		}	
		
		/// <summary>
		/// Multiplies each axis separately; a target of (2,3,4) times (1,0,2) becomes (2,0,8). The
		/// new value is written back under "target".
		/// </summary>
		public override IEnumerator Update(){
			Vector3 target = this.GetParameterValue<Vector3>("target");
			Vector3 value = this.GetParameterValue<Vector3>("value");
			
			SetParameterValue("target", new Vector3(target.x * value.x, target.y * value.y, target.z * value.z));
			
			yield return null;
			
		}
		
	}
}
