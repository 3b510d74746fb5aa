/*
 * Looks up a stat's view definition in the view settings by the stat name and writes that
 * definition's icon name to the "iconName" parameter.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineIconNameFromStatSubTask : AbstractSubTask
	{
		private string atlasName;

		public DetermineIconNameFromStatSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			// The untyped getter is used and cast, so a value of any other type throws
			// InvalidCastException.
			StatUnit stat = (StatUnit)GetParameterValue("stat");
			ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
			ViewStatDefinition def = viewSettings.GetViewStatDefinition(stat.Name);
			string iconName = def.IconName;
			SetParameterValue("iconName", iconName);
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}
	}
}
