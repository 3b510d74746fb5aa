using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.Models.Arena
{
    /// <summary>
    /// A slot of a <see cref="WheelOfFortune"/> with its chances and reward.
    /// </summary>
    public class WheelSlot
    {
        /// <summary>Gets the chances of this slot</summary>
        public int Chances { get; private set; }

        /// <summary>Gets the reward of this slot</summary>
        public ItemInfo Reward { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="WheelSlot"/> class.</summary>
        /// <param name="chances">The slot chances.</param>
        /// <param name="reward">The slot reward.</param>
        public WheelSlot(int chances, ItemInfo reward)
        {
            // Chances is a raw weight; nothing here normalises it against the other slots.
            Chances = chances;
            Reward = reward;
        }
    }
}
