/*
 * Event arguments carrying a hit result and the attacking unit, both fixed at construction.
 */
using System;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

public class UnitHitEventArgs : EventArgs
{

    public UnitHitEventArgs( HitResult hit, Unit attacker )
    {
        Hit = hit;
        Attacker = attacker;
    }

    public HitResult Hit { get; private set; }

    public Unit Attacker { get; private set; }

}
