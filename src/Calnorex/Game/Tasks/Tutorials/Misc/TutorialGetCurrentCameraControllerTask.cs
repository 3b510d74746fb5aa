/*
 * Writes the camera of the world switcher's current world, of whatever world type, to output and
 * ends after one frame; unlike the map tasks it does not require a TerritoriesMapWorld.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialGetCurrentCameraControllerTask : AbstractSubTask
	{
		public TutorialGetCurrentCameraControllerTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			SetParameterValue("output", switcher.CurrentWorld.GetCamera());
			yield return null;
		}
	}
}
