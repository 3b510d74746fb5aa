/*
 * Builds a rising requirement icon for a stat, with the stat's sprite and an amount label, and
 * hands it to ElevateWidgetTask. The constructor passes null as the first base argument, along
 * with fixed 2.4f and 0.4f arguments. Start then instantiates the prefab and fills the inherited
 * icon and widget fields. It also sets the sprite and label and converts the start position to
 * NGUI 2D before base.Start runs.
 */
using System;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Commons.Tasks.Tween;
using Calnorex.Commons.Unity;
using UnityEngine;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Misc
{
	public class GameRequirementFlyingIconTask : ElevateWidgetTask
	{
		private StatUnit stat;
		private UISprite sprite;
		private UILabel label;

		private int amount;

		public GameRequirementFlyingIconTask (StatUnit stat, int amount, Vector3 from) : base (null, from, 2.4f, 0.4f)
		{
			this.stat = stat;
			this.amount = amount;
		}

		public override void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			BuildIcon ();

			ProcessFromPos();

			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
		}

		private void ProcessFromPos()
		{
			from = CameraControllerProxy.Instance.CameraToNGUI2D(from);
		}

		private void BuildIcon()
		{
			var address = "GamePrefabs/UI/FlyingRequirementIcon";

			// Loads the prefab through AssetsManager and instantiates a copy; the widget is taken
			// from its root object.
			icon = UnityEngine.Object.Instantiate(AssetsManager.Load<GameObject>(address)) as GameObject;

			widget = icon.GetComponent<UIWidget> ();

			// Unity searches the object and its children and returns the first match, so the
			// prefab is expected to hold one sprite and one label.
			sprite = widget.GetComponentInChildren<UISprite> ();

			label = widget.GetComponentInChildren<UILabel> ();

			SetupIcon ();

			SetupLabel ();
		}

		private void SetupIcon()
		{
			sprite.spriteName = GetIconName ();

			widget.MakePixelPerfect ();
		}
		
		private string GetIconName()
		{
			var settings = SettingsModel.Instance.GetSettings<ViewSettings>();

			// The icon name is looked up in the view settings by stat name.
			var definition = settings.GetViewStatDefinition (stat.Name);

			return definition.IconName;
		}

		private void SetupLabel()
		{
			label.text = amount.ToString();
		}

	}
}
