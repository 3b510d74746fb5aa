/*
 * Report row for a lost tower. It activates the "lostTower" layer and its button. The first press
 * switches the world to "Map" and closes the popup, and later presses are ignored.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;

using System.Collections.Generic;

public class LostTowerReportSlotView : AbstractReportSlotView
{
	/// <summary>
	/// Never reset to true, so each view instance switches worlds at most once.
	/// </summary>
	bool canClick = true;

	#region private methods

	protected override void SetupView()
	{
		base.SetupView();
		
		var defenseReportLayerGo = TurnOnView("lostTower");
		SetupClickHandler(defenseReportLayerGo);
	}

	protected override Dictionary<string, object> GetReplaceObj()
	{
		// Null is stored on the slot as the replacement values.
		return null;
	}
	
	#endregion

	protected override void OnButtonPressed()
	{
		if (canClick)
		{
			canClick = false;
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			switcher.SwitchTo("Map", null);
			Close();
		}
	}
}
