/*
 * Town unit that starts its nest idle animation once initialized.
 */
using UnityEngine;
using Calnorex.Commons.Tasks;

public class TownDragonUnitController : TownUnitController
{
    private const string ANIM_NEST_IDLE = "NestIdle";

    protected override void Init()
    {
        base.Init();

        viewController.PlayAnimation(ANIM_NEST_IDLE);
    }
}
