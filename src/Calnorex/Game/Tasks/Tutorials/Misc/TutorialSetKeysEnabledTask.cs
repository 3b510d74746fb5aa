/*
 * Passes the required enabled flag to the key controller's SetKeysEnabled and ends after one
 * frame. enabled is read before the controller is looked up, so a missing parameter fails first.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialSetKeysEnabledTask : AbstractSubTask
	{
		public TutorialSetKeysEnabledTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			bool enabled = GetParameterValue<bool>("enabled");
			KeyController keyController = Context.Instance.GetObject<KeyController>("keyController");
			keyController.SetKeysEnabled(enabled);
			yield return null;
		}
	}
}
