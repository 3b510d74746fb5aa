namespace Calnorex.Game.Models.Items
{
    //! Class for storing Hardcoded Items Codes
    public class ItemCodes {
        /// <summary>
        /// Fixed item codes, which must match the game data.
        /// </summary>
        public const int ProtectionAmulet = 5106;
        public const int ComeBackItem = 6707;
    }
}
