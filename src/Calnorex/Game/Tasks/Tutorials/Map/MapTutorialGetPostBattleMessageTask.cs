/*
 * Asks the MissionController given as mission for its post-battle message text key, passing the
 * Victory flag of the MapChangeEventArgs given as event, and stores the key in message. Both
 * parameters are required.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Tutorials.Map
{
	public class MapTutorialGetPostBattleMessageTask : AbstractSubTask
	{
		public MapTutorialGetPostBattleMessageTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			MapChangeEventArgs eventArgs = GetParameterValue<MapChangeEventArgs>("event");
			MissionController mission = GetParameterValue<MissionController>("mission");
			SetParameterValue("message", mission.GetPostBattleMessageTextKey(eventArgs.Victory));
			yield return null;
		}
	}
}
