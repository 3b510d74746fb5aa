/*
 * Switches the territories map in or out of its cinematic state according to the required
 * playingCinematic flag.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Map {

	public class SetMapCinematicStateSubTask : AbstractSubTask {
		
		public SetMapCinematicStateSubTask(Dictionary<string,ITaskParameter> parameters) : base(parameters) {

		}

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			var playingCinematic = GetParameterValue<bool>("playingCinematic");
			var switcher = Context.Instance.GetObject<WorldSwitcher> ("worldSwitcher");
			var map = switcher.CurrentWorld as TerritoriesMapWorld;
			// Any current world other than a TerritoriesMapWorld throws ArgumentException instead
			// of being ignored.
			if (map == null) {
				throw new System.ArgumentException ("The current world is not a map!");
			}

			map.MapManager.SetCinematicState (playingCinematic);

			yield return null;
		}
	}
}
