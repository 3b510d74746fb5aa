/*
 * Gets the on-screen HUD position for a stat's name from the current town HUD and writes it to the
 * "position" parameter.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Display
{
	public class DetermineHudPositionFromStatSubTask : AbstractSubTask
	{
		public DetermineHudPositionFromStatSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			StatUnit stat = (StatUnit)GetParameterValue("stat");
			WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			// The as cast yields null when the current HUD is not a TownHUDController, and the
			// next line then fails.
			TownHUDController hud = worldSwitcher.CurrentHud as TownHUDController;

			Vector3 position = hud.GetStatUnitPosition(stat.Name);
			SetParameterValue("position", position);

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}
	}
}
