using Calnorex.Game.Combat;
using Calnorex.Game.Models.Gameplay.Types.Team;
using Calnorex.Game.Tasks.Attacks;
using UnityEngine;
/// <summary>
/// Leaving Disappear empty means this unit never leaves Dying, so it neither sinks nor is removed.
/// </summary>
public class CombatYammaController: CombatUnitController
{
    protected override void Disappear()
    {
    }
}
