/*
 * Dojo upgrade card view whose Init and Refresh only call BuildingUpgradeCardView's versions.
 */
using Calnorex.Game.Models.Cards;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models;

public class DojoUpgradeCardView : BuildingUpgradeCardView
{
    protected override void Init()
    {
        base.Init();
    }

	public override void Refresh()
	{
		base.Refresh();
    }
}
