/*
 * Records whether a daily bonus is activated and collected, together with its reward item info;
 * only Reward can be replaced after construction.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.Models.DailyBonuses
{

    public class DailyBonus
    {

        public DailyBonus(bool activated, bool collected, ItemInfo reward)
        {
            this.Activated = activated;
            this.Collected = collected;
            this.Reward = reward;
        }

        public bool Activated { get; private set; }
        public bool Collected { get; private set; }
        public ItemInfo Reward { get; set; }

    }

}
