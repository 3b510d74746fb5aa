/*
 * Copies the key controller's KeysEnabled value into the output parameter and ends after one
 * frame; the key state is read without being changed.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialGetKeysEnabledTask : AbstractSubTask
	{
		public TutorialGetKeysEnabledTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			KeyController keyController = Context.Instance.GetObject<KeyController>("keyController");
			SetParameterValue("output", keyController.KeysEnabled);
			yield return null;
		}
	}
}
