#region

using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Stats.Definitions
{
    /// <summary>
    /// Level Num of a leveled stat: reached at the value Required, giving Reward.
    /// </summary>
    public class LevelDefinition
    {
        public LevelDefinition(int num, int required, ITradeValue reward)
        {
            Num = num;
            Required = required;
            Reward = reward;
        }

        public int Num { get; private set; }

        public int Required { get; private set; }

        public ITradeValue Reward { get; private set; }
    }
}
