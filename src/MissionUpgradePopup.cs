/// <summary>
/// Mission upgrade card popup on the 3D layer with no background-click close and no close button.
/// It hides cached portraits after closing.
/// </summary>
public class MissionUpgradePopup : CardsPopup
{
	public MissionUpgradePopup()
	{
		Is3D = true;
		BlockScreen = true;
		CloseOnBackgroundClick = false;
		CloseButtonEnabled = false;
	}

	protected override void BeforeShow()
	{
		base.BeforeShow();


	}

	protected override void AfterClose()
	{
		base.AfterClose();
		PortraitsManager.Instance.HideCachedPortraits();
	}
}
