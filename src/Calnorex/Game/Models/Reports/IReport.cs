namespace Calnorex.Game.Models.Reports
{
    /// <summary>
    /// Something that happened to the player while away, as the battle log lists it.
    /// </summary>
    public interface IReport
    {
    }
}
