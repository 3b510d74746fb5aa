using UnityEngine;

namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// The values of a battlefield presentation task: the combat camera, the terrain shown and
	/// the camera node at its centre.
	/// </summary>
	public class CombatPresentationTaskFlow
	{
		public CombatPresentationTaskFlow(CombatCameraController camera, GameObject stage, string centerNode)
		{
			Camera = camera;
			Stage = stage;
			CenterNode = centerNode;
		}

		public CombatCameraController Camera { get; private set; }

		public GameObject Stage { get; private set; }

		public string CenterNode { get; private set; }
	}
}
