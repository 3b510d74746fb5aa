using UnityEngine;

namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// The values of the task that flies a squad chest's reward icon from the squad to the HUD.
	/// </summary>
	public class SquadChestRewardTaskFlow
	{
		public SquadChestRewardTaskFlow(string spriteName, string text, Vector3 sourcePosition, Vector3 targetPosition, Vector3 middlePosition, UIPanel panel)
		{
			SpriteName = spriteName;
			Text = text;
			SourcePosition = sourcePosition;
			TargetPosition = targetPosition;
			MiddlePosition = middlePosition;
			Panel = panel;
		}

		public string SpriteName { get; private set; }

		public string Text { get; private set; }

		public Vector3 SourcePosition { get; private set; }

		public Vector3 TargetPosition { get; private set; }

		public Vector3 MiddlePosition { get; private set; }

		public UIPanel Panel { get; private set; }
	}
}
