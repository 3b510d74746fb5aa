using UnityEngine;

/// <summary>
/// The summon ball shrine in the town: a tap, once the camera has come to it, enters the summon
/// balls' shop through the shrine's SummonBallController, and gives the camera back.
/// </summary>
public class SummonBallShrineController : BuildingController
{
    public override bool CanActivate
    {
        get
        {
            return true;
        }
    }

    public override void Activate()
    {
        viewController.GetComponent<SummonBallController>().Enter();
        ((TownInteractionStrategy)InteractionStrategy).RestorePreviousZoom();
    }
}
