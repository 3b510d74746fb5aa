/*
 * Passes the required value flag to SetPauseMapVariations on the current territories map's
 * manager, then ends after one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialSetPauseTask : AbstractSubTask
	{
		public MapTutorialSetPauseTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			TerritoriesMapWorld map = switcher.CurrentWorld as TerritoriesMapWorld;
			if (map == null) {
				throw new System.ArgumentException("The current world is not a map!");
			}
			// value is read only after the world check, so a wrong world throws before a missing
			// value is noticed.
			bool value = GetParameterValue<bool>("value");
			map.MapManager.SetPauseMapVariations(value);
			yield return null;
		}
	}
}
