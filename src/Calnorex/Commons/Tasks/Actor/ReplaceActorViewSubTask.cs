/*
 * Sub-task that asks the ActorController in "target" to replace its view with the one given by the
 * "path" parameter, then yields once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils;


namespace Calnorex.Commons.Tasks.Actor
{
	public class ReplaceActorViewSubTask : AbstractSubTask
	{

		public ReplaceActorViewSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{

		}

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			ActorController target = GetParameterValue<ActorController>("target");
			// Unlike the optional TryGetParameterValue reads used elsewhere, both values here come
			// from GetParameterValue.
			string path = GetParameterValue<string>("path");

			target.ReplaceView(path);

			yield return null;
		}


	}
}
