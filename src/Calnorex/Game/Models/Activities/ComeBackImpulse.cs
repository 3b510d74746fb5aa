/*
 * Immutable pair of a return time and a reward trade value, both set once by the constructor and
 * read-only afterwards.
 */
using System;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.Activities
{
    public class ComeBackImpulse
    {
        public DateTime ReturnTime { get; private set; }
        public ITradeValue Reward { get; private set; }

        public ComeBackImpulse(DateTime returnTime, ITradeValue reward)
        {
            ReturnTime = returnTime;
            Reward = reward;
        }
    }
}
