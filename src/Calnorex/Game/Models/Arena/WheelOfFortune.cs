using System.Collections.Generic;

namespace Calnorex.Game.Models.Arena
{
    /// <summary>
    /// Wheel of fortune available in the arena for the user spin user each win, and the winner of
    /// each combat can spin the wheel.
    /// </summary>
    public class WheelOfFortune
    {
        /// <summary>
        /// Gets the items that compose this wheel in a predefined order, the first
        /// item is the combat reward.
        /// </summary>
        public IList<WheelSlot> Slots { get; private set; }

        /// <summary>
        /// Gets the index of the winner item.
        /// </summary>
        public int WinnerIndex { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="WheelOfFortune"/> class.</summary>        
        /// <param name="slots">The alternatives.</param>
        /// <param name="winnerIndex">Index of the winner.</param>
        public WheelOfFortune(IList<WheelSlot> slots, int winnerIndex)
        {
            // WinnerIndex is not range-checked against Slots; callers must keep it within the
            // list.
            Slots = slots;
            WinnerIndex = winnerIndex;
        }
    }
}
