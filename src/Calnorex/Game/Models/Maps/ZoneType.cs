/*
 * Map zone kinds; CONTINENT is first, so an unset ZoneType reads as CONTINENT.
 */
namespace Calnorex.Game.Models.Maps
{
    public enum ZoneType
    {
        CONTINENT,
        SEA_ROUTE,
        TERRITORY,
        MISSION,
        ISLAND,
    }
}
