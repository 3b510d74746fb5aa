/*
 * Lose-result popup that adds restartGemsCost to the localization values after base initialization
 * and refreshes the text.
 */
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Services;
using Calnorex.Commons.Events;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Injection;

public class CombatResultLosePopup : CombatResultPopup
{
	public int restartGemsCost;
	
	public CombatResultLosePopup()
		: base()
	{
	}
	
	protected override void Init()
	{
		base.Init();
		// Set after base Init, and the refresh that follows makes the text show it.
		SetReplaceValue("restartGemsCost", restartGemsCost);
		RefreshLocalization();
	}
}
