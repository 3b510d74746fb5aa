namespace Calnorex.Game.Models.Counters
{
    //! Class for storing Hardcoded Counters Codes
    public class CounterCodes {
        /// <summary>
        /// A fixed counter code, which must match the game data.
        /// </summary>
        public const int OwnedTerritories = 5012;
    }
}
