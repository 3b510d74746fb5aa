/*
 * Flies a reward icon for a stat toward that stat's position on the town HUD. The constructor
 * starts with an empty icon name and Vector3.one as the target. Start replaces the target with the
 * position from the current town HUD and the icon name with the one from the view settings. It
 * then runs the inherited start, which also converts the start position.
 */
using System;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Commons.Tasks.Tween;
using Calnorex.Commons.Unity;
using Calnorex.Game.Tasks.Misc;
using UnityEngine;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Misc
{
	public class GameRewardFlyingIconTask : GameFlyingIconTask
	{
		StatUnit stat;

		public GameRewardFlyingIconTask (StatUnit stat, Vector3 from) : base (string.Empty, from, Vector3.one)
		{
			this.stat = stat;
		}

		public override void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");

			// If the HUD isn't a TownHUDController, hud is null and the next line throws.
			var hud = worldSwitcher.CurrentHud as TownHUDController;

			to = hud.GetStatUnitPosition (stat.Name);
			var settings = SettingsModel.Instance.GetSettings<ViewSettings>();

			var definition = settings.GetViewStatDefinition (stat.Name);

			iconName = definition.IconName;

			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
		}
	}
}
