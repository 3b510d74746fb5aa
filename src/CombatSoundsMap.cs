using Calnorex.Game.Sounds;

/// <summary>
/// The sounds each world plays on its own, by the ids of sound-config.
/// </summary>
public static class CombatSoundsMap
{
    public enum Town
    {
        Music = SoundsId.BuildingModeLoop,
        TownAmbient = SoundsId.BirdsLoop
    }
}
