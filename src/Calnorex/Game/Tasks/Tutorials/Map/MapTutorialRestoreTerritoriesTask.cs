/*
 * Calls RestoreTerritoriesView on the current territories map's manager, then ends after one
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialRestoreTerritoriesTask : AbstractSubTask
	{
		public MapTutorialRestoreTerritoriesTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			TerritoriesMapWorld map = switcher.CurrentWorld as TerritoriesMapWorld;
			// The as-cast gives null for any world that is not a TerritoriesMapWorld, and the task
			// then throws ArgumentException without touching the map.
			if (map == null) {
				throw new System.ArgumentException("The current world is not a map!");
			}
			map.MapManager.RestoreTerritoriesView();
			yield return null;
		}
	}
}
