namespace Calnorex.Game.Models.Ships
{
    /// <summary>
    /// enum to define resources of the ship
    /// </summary>
    public enum ShipResources
    {
        /// <summary>
        /// Each resource can be held by one behaviour per update through the reserved set.
        /// </summary>
        Direction,
        SideFire,
        SpecialFire,
    }
}
