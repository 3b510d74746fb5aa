using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.Arena.Definitions
{
    /// <summary>
    /// The definition of a slot on a {@link WheelOfFortune}.
    /// </summary>
    public class WheelSlotDefinition
    {
        public int Id { get; private set; }

        public int Chances { get; private set; }

        public Lock Lock { set; get; }

        public ITradeValue Reward { set; get; }

        /// <summary>
        /// Lock and Reward are filled in after construction; Chances is stored unnormalised.
        /// </summary>
        public WheelSlotDefinition(int id, int chances)
        {
            Id = id;
            Chances = chances;
        }
    }
}
