/*
 * Runs a building with no interaction of its own, which plays the upgraded animation at Init when
 * transformedCode is above zero.
 */
using Calnorex.Game;

public  class UninteractiveBuildingController : FortressItemController
{
    protected override void Init()
    {
        base.Init();
        if (transformedCode > 0)
        {
            ShowUpgradedFX();
        }
    }

    protected virtual void ShowUpgradedFX()
    {
        itemAnimator.Upgraded();
    }
}
