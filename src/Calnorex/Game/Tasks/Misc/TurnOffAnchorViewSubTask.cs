/*
 * Hides one named anchor on an actor view, with both read from parameters, and completes in one
 * step. Setup is protected virtual, so a subclass can override it.
 */
using Calnorex.Commons.Tasks;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Misc
{
	public class TurnOffAnchorViewSubTask : AbstractSubTask
	{
		ActorViewController target;
		string name;

		public TurnOffAnchorViewSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup ();

			target.SetAnchorVisible(name, false);

			yield return null;
		}

		public override bool AtOnce ()
		{
			return true;
		}

		protected virtual void Setup()
		{
			target = GetParameterValue<ActorViewController>("target");

			name = GetParameterValue<string>("name");
		}
	}
}
