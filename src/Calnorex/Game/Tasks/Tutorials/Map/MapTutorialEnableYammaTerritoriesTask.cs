/*
 * Switches the current territories map into its Yamma territories view through the map manager,
 * failing when the world switcher's current world is not a TerritoriesMapWorld.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialEnableYammaTerritoriesTask : AbstractSubTask
	{
		public MapTutorialEnableYammaTerritoriesTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			TerritoriesMapWorld map = switcher.CurrentWorld as TerritoriesMapWorld;
			if (map == null) {
				// The as-cast gives null for any other world type, so running this task outside
				// the map world ends in this exception.
				throw new System.ArgumentException("The current world is not a map!");
			}
			map.MapManager.EnableYammaTerritoriesView();
			yield return null;
		}
	}
}
