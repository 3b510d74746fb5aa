using System.Collections;

using UnityEngine;

using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Combat;

namespace Calnorex.Game.Loading
{
	/// <summary>
	/// Opens the game with the intro, the custom combat "intro" of the combat settings, instead
	/// of the town. It is shown once an installation, and only when the settings define it.
	/// </summary>
	public class ShowIntroTask : BaseLoadingTask
	{
		#region Constants
		public const string IntroCombat = "intro";

		private const string SHOWN_KEY = "introShown";
		#endregion

		#region Constructors
		public ShowIntroTask() : base(1) { }
		#endregion

		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext => true;
		#endregion

		#region Private properties
		[Inject] private WorldSwitcher WorldSwitcher { get; set; }
		#endregion

		#region Other methods
		public static bool ShouldShowIntro()
		{
			CustomCombatSettings settings = SettingsModel.Instance.GetSettings<CustomCombatSettings>();
			return settings != null && settings.GetCustomCombat(IntroCombat) != null && PlayerPrefs.GetInt(SHOWN_KEY, 0) == 0;
		}

		/// <summary>
		/// Switches to the combat world with the intro and waits until it has come in.
		/// </summary>
		public override IEnumerator Update()
		{
			PlayerPrefs.SetInt(SHOWN_KEY, 1);
			this.WorldSwitcher.SwitchTo(GameMode.Combat.Name, IntroCombat);
			while (!this.WorldSwitcher.TransitionIn)
			{
				yield return null;
			}
		}
		#endregion
	}
}
