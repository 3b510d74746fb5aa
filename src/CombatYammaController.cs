/*
 * Combat unit whose Disappear does nothing, so it stays after dying.
 */
using Calnorex.Game.Combat;
using UnityEngine;
public class CombatYammaController: CombatUnitController
{
    protected override void Disappear()
    {
    }
}
