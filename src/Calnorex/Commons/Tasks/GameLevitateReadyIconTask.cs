using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Game.Tasks.Misc;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// The sign floating over an item when it is ready to be collected or finished: a tap on it is
	/// a tap on the item.
	/// </summary>
	public class GameLevitateReadyIconTask : GameLevitateIconTask
	{
		private const string READY_ICON = "readyIcon";

		public GameLevitateReadyIconTask(Transform anchor, InteractionStrategy interactionStrategy)
			: base(READY_ICON, string.Empty, anchor, 0, interactionStrategy)
		{
		}
	}
}
