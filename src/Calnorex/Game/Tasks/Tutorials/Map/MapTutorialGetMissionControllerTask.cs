/*
 * Resolves mission controllers on the current territories map and writes them to output, either as
 * one MissionController or as a List. Codes come from a MapChangeEventArgs given as event or,
 * without one, from missionCode, which is a comma-separated string or a single int. Single results
 * also try to set focusPos to the mission's world position.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialGetMissionControllerTask : AbstractSubTask
	{
		public MapTutorialGetMissionControllerTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			TerritoriesMapWorld map = switcher.CurrentWorld as TerritoriesMapWorld;
			if (map == null) {
				throw new System.ArgumentException("The current world is not a map!");
			}
			MapChangeEventArgs eventArgs = TryGetParameterValue<BasicEventArgs>("event", null) as MapChangeEventArgs;
			if (eventArgs != null) {
				bool onlyOne = TryGetParameterValue("onlyOne", true);
				if (onlyOne) {
					// onlyOne defaults to true and uses only the first event code; an empty code
					// array throws here.
					SetSingleMission(map.MapManager, eventArgs.MissionCodes[0].Value);
				} else {
					SetMissions(map.MapManager, eventArgs.MissionCodes);
				}
			} else {
				object missionCode = GetParameterValue<object>("missionCode");
				// A string always takes the list path, so '7' yields a one-element List and no
				// focusPos.
				if (missionCode is string) {
					SetMissions(map.MapManager, (string) missionCode);
				} else {
					SetSingleMission(map.MapManager);
				}
			}
			yield return null;
		}

		private void SetMissions(MapManager manager, string data) {
			string[] codes = data.Split(',');
			List<MissionController> missions = new List<MissionController>();
			for (int i = 0; i < codes.Length; i++) {
				int value = -1;
				int.TryParse(codes[i], out value);
				// Negative codes are skipped: '3,-1,5' returns the controllers for 3 and 5.
				if (value > -1) {
					missions.Add(manager.GetMissionController(value));
				}
			}
			SetParameterValue("output", missions);
		}

		private void SetMissions(MapManager manager, int?[] codes) {
			List<MissionController> missions = new List<MissionController>();
			for (int i = 0; i < codes.Length; i++) {
				// Every event code must be non-null, since Value throws on a null entry.
				missions.Add(manager.GetMissionController(codes[i].Value));
			}
			SetParameterValue("output", missions);
		}

		private void SetSingleMission(MapManager manager) {
			SetSingleMission(manager, GetParameterValue<int>("missionCode"));
		}

		private void SetSingleMission(MapManager manager, int code) {
			MissionController mission = manager.GetMissionController(code);
			SetParameterValue("output", mission);
			TrySetParameterValue("focusPos", mission.WorldPosition);
		}
	}
}
