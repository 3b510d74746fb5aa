namespace Calnorex.Game.Combat.Cinematics.Tasks
{
    /// <summary>
    /// The values of the task of a cinematic of the cinematics settings: none, its task holds
    /// what it plays.
    /// </summary>
    public class CinematicDefinitionTaskParams
    {
    }
}
