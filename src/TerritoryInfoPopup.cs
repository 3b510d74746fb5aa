/*
 * Territory info card popup shown on the 3D layer with the screen blocked.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Events;

public class TerritoryInfoPopup : CardsPopup
{
	public TerritoryInfoPopup()
	{
		Is3D = true;
		BlockScreen = true;
	}
}
