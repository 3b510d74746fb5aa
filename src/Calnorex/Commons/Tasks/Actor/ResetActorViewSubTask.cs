/*
 * Sub-task that calls ResetView on the ActorController passed as "target", then yields once; it is
 * the counterpart of ReplaceActorViewSubTask.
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
	public class ResetActorViewSubTask : AbstractSubTask
	{

		public ResetActorViewSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{

		}

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			ActorController target = GetParameterValue<ActorController>("target");

			target.ResetView();

			yield return null;
		}


	}
}
