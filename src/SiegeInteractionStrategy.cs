/*
 * Interaction strategy for siege units that only adds a Controller typed as
 * CombatSiegeUnitController.
 */
using Calnorex.Commons.Interaction;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Combat;

public class SiegeInteractionStrategy : InteractionStrategy
{
    public CombatSiegeUnitController Controller
    {
        get { return (CombatSiegeUnitController)base.Controller; }
    }
}
