/*
 * Sets an actor's visibility from parameters in one step. A missing "visible" parameter defaults
 * to false, which hides the actor.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.View
{
	public class SetVisibleSubTask : AbstractSubTask
	{
		public SetVisibleSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			var actorController = GetParameterValue<ActorController>("actor");

			var visible = TryGetParameterValue<bool>("visible", false);

			actorController.SetVisible(visible);

			yield return null;
		}
	}
}
