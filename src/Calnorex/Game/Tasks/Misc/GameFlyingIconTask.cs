/*
 * Specialises FlyingIconTask with a fixed prefab path and converts the start position from camera
 * space to NGUI 2D before the base task starts. The shorter constructors default the atlas to an
 * empty string and the duration to 1.
 */
using System;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Game.Tasks.Misc;
using Calnorex.Commons.Tasks.Misc;

namespace Calnorex.Game.Tasks.Misc
{
	public class GameFlyingIconTask : FlyingIconTask
	{
		public GameFlyingIconTask (string atlasName, string iconName, Vector3 from, Vector3 to, float duration) : base (atlasName, iconName, from, to, duration)
		{
		}

		public GameFlyingIconTask (string iconName, Vector3 from, Vector3 to) : this(string.Empty, iconName, from, to, 1)
		{
		}

		public GameFlyingIconTask (string iconName, Vector3 from, Vector3 to, float duration) : this(string.Empty, iconName, from, to, duration)
		{
		}

		public GameFlyingIconTask (string atlasName, string iconName, Vector3 from, Vector3 to) : this(atlasName, iconName, from, to, 1)
		{
		}

		protected override string PrefabPath
		{
			get
			{
				return "GamePrefabs/UI/FlyingIcon";
			}
		}

		public override void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			// Converted before base.Start so the base task starts from the converted position.
			from = CameraControllerProxy.Instance.CameraToNGUI2D(from);

			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
		}
	}
}
