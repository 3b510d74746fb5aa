using Calnorex.Commons.Facades;
using Calnorex.Game.Facades.Achievements;
using Calnorex.Game.Facades.DailyBonuses;

namespace Calnorex.Game.Facades.Sidebars
{
    /// <summary>
    /// Whether the sidebar, or one of its entries, has something waiting for the player: an
    /// achievement to collect, a daily bonus to collect.
    /// </summary>
    public class SidebarFacade : BaseFacade
    {
        public const string Achievements = "Achievements";
        public const string DailyReward = "DailyReward";

        private AchievementFacade AchievementFacade { get; set; }
        private DailyBonusFacade DailyBonusFacade { get; set; }

        public bool HasNotification()
        {
            return HasNotification(Achievements) || HasNotification(DailyReward);
        }

        public bool HasNotification(string name)
        {
            switch (name)
            {
                case Achievements:
                    return AchievementFacade.HasReadyAchievements();
                case DailyReward:
                    return DailyBonusFacade.HasReadyDailyBonuses();
                default:
                    return false;
            }
        }
    }
}
