namespace Calnorex.Game.Combat
{
    /// <summary>
    /// The phases of a combat, in the order CombatManager goes through them.
    /// </summary>
    public enum CombatState
    {
        None,
        PreDeploying,
        Deploying,
        PreFighting,
        Fighting,
        Finishing
    }
}
