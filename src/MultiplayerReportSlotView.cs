using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models.Reports;

/// <summary>
/// A row of the battle log telling of an arena player who attacked the player's defense; its
/// button fights him again.
/// </summary>
public class MultiplayerReportSlotView : AbstractReportSlotView
{
	/// <summary>
	/// Guards against a second press starting another rematch before the first answers.
	/// </summary>
	bool canClick = true;

	#region private methods

	protected override void SetupView()
	{
		base.SetupView();

		var defenseReportLayerGo = TurnOnView("defense");
		SetupClickHandler(defenseReportLayerGo);
	}

	protected override Dictionary<string, object> GetReplaceObj()
	{
		var report = (DefenseReport)Slot.Data;
		var replaceObj = new Dictionary<string, object>();
		replaceObj.Add("nickname", report.Opponent.Nickname);
		replaceObj.Add("points", report.Opponent.BattlePoints);
		return replaceObj;
	}

	#endregion

	protected override void OnButtonPressed()
	{
		if (canClick)
		{
			canClick = false;
			ArenaFacade arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
			arenaFacade.TryRematchArena((DefenseReport)Slot.Data, success => {
				canClick = true;
				if (success)
				{
					Close();
					// As the arena's launcher goes on from its set up: the fight against that opponent.
					Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").SwitchTo("Combat", new MissionData(((DefenseReport)Slot.Data).Opponent, !ArenaLauncherPopup.ArenaPresented));
					ArenaLauncherPopup.ArenaPresented = true;
				}
			});
		}
	}
}
