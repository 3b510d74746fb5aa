namespace Calnorex.Commons.Models.Views.Game
{
    /// <summary>
    /// Holds the current game mode; set by the loading of each world.
    /// </summary>
    public class GameState
    {
        public GameMode Current { get; set; }
    }
}
