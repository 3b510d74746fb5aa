/*
 * Passes the required enabled flag to the map manager's FilterMissions on the current territories
 * map, then ends after one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialFilterAllMissionsTask : AbstractSubTask
	{
		public MapTutorialFilterAllMissionsTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			bool enabled = GetParameterValue<bool>("enabled");
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			TerritoriesMapWorld map = switcher.CurrentWorld as TerritoriesMapWorld;
			// enabled is read first, so a missing parameter fails before the world check; a
			// non-map current world throws ArgumentException.
			if (map == null) {
				throw new System.ArgumentException("The current world is not a map!");
			}
			map.MapManager.FilterMissions(enabled);
			yield return null;
		}
	}
}
