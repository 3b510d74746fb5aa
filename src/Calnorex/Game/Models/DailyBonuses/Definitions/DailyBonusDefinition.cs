using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.DailyBonuses.Definitions
{
    //! Class that defines what the user has to pay for what reward
    public class DailyBonusDefinition
    {
        /// <summary>
        /// Every property starts null until it is assigned.
        /// </summary>
        public DailyBonusDefinition()
        {

        }

        //! Price to pay
        public ITradeValue Cost { get; set; }
        //! Price to receive
        public ITradeValue Reward { get; set; }
    }
}
