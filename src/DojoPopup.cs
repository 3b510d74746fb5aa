/*
 * Dojo card popup on the 3D layer, blocked by DojoScreenBlocker. It ignores background clicks and
 * hides cached portraits after closing.
 */
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;

public class DojoPopup : CardsPopup
{
	public DojoPopup()
	{
		Is3D = true;
		BlockScreen = true;
		BlockScreenTask = "DojoScreenBlocker";
		CloseOnBackgroundClick = false;
	}

	protected override void AfterClose()
	{
		base.AfterClose();
		PortraitsManager.Instance.HideCachedPortraits();
	}
}
