/*
 * Configures a cards popup that is shown in 3D, blocks the screen and ignores background clicks.
 */
using Calnorex.Commons.Facades.Items;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class BuildingUpgradePopup : CardsPopup
{
    public BuildingUpgradePopup()
	{
		Is3D = true;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
    }
}
