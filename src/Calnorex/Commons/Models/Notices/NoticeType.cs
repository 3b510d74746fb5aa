namespace Calnorex.Commons.Models.Notices
{
    /// <summary>
    /// The types of notice that the loading and the handlers of server flags read (Notice.Type);
    /// the game's other types are in Calnorex.Game.Models.Notices.NoticeType, whose numbers
    /// these must not take.
    /// </summary>
    public static class NoticeType
    {
        public const int GameMarketingPopup = 1;
        public const int GameFeatureBonus = 2;

        /// <summary>
        /// The report of a defense of the player's town (Game.Models.Notices.NoticeType.ArenaDefense).
        /// </summary>
        public const int TOWER_DEFENSE = 11;
    }
}
