using System.Collections.Generic;

/// <summary>
/// A row of the battle log telling of the reward of an arena tournament; its button takes the
/// report off the log.
/// </summary>
public class TournamentReportSlotView : AbstractReportSlotView
{
	#region private methods

	protected override void SetupView()
	{
		base.SetupView();

		var tournamentReportLayerGo = TurnOnView("tournament");
		SetupClickHandler(tournamentReportLayerGo);
	}

	/// <summary>
	/// No text replacements are supplied, so Slot.ReplaceObj is set to null.
	/// </summary>
	protected override Dictionary<string, object> GetReplaceObj()
	{
		return null;
	}

	#endregion

	protected override void OnButtonPressed()
	{
		OnDiscard();
	}
}
