/*
 * Looks up a GameObject named by "propertyName" relative to the "target" Transform through
 * UnityUtils, and outputs its Transform as "output". It reports AtOnce as true and throws when
 * nothing is found.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class GetChildSubTask : AbstractSubTask 
	{
		public GetChildSubTask (Dictionary<string, ITaskParameter>  parameters) : base(parameters)
		{			
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update ()
		{
			Transform target = GetParameterValue<Transform> ("target");
			string propertyName = GetParameterValue<string> ("propertyName");
			
			GameObject go = UnityUtils.GetGameObjectByName(target.gameObject, propertyName);
			
			// Throws rather than writing a null output, so later steps never get a missing child.
			if (go == null) {
				throw new System.NullReferenceException (string.Format ("There is no property with the name [{0}] for [{1}]", propertyName, target));
			}
			
			SetParameterValue ("output", go.transform);
			
			yield return null;
		}
	}
}
