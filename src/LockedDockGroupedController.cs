 /*
  * Grouped locked dock with a zero center offset and an empty upgrade display, whose ready icon
  * levitates at the sign anchor and whose camera target zoom is fixed at 16.
  */
 using Calnorex.Commons.Facades.Results;
 using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Controllers;

public class LockedDockGroupedController : LockedBuildingsGroupedController
{
    protected override Vector3 CenterOffset
    {
        get
        {
            return new Vector3(-0.0f, 0.0f, 0.0f);
        }
    }

    protected override void ShowUpgrade()
    {

    }

    protected override ITask GetReadyTask()
    {
        return new GameLevitateReadyIconTask(viewController.GetAnchor(SIGN_ANCHOR), InteractionStrategy);
    }

    public override float GetTargetZoom()
    {
        return 16.0f;
    }
}
