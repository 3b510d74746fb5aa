using Calnorex.Commons.Models.Gaming;

namespace Calnorex.Commons.Settings
{
    /// <summary>
    /// The achievement a goal is on a gaming network: the goal's code and the achievement's id
    /// there.
    /// </summary>
    public class AchievementDefinition
    {
        public AchievementDefinition(int code, string id, GamingNetwork gamingNetwork)
        {
            Code = code;
            Id = id;
            GamingNetwork = gamingNetwork;
        }

        public int Code { get; private set; }

        public string Id { get; private set; }

        public GamingNetwork GamingNetwork { get; private set; }
    }
}
