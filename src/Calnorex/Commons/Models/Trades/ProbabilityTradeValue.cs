#region

using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// One of several trade values, chosen by chance: each event's weight out of the total.
    /// Ranges keys each value by the running weight where its band starts.
    /// </summary>
    public class ProbabilityTradeValue : TradeValue
    {
        private readonly RangeDictionary<int, ITradeValue> ranges = new RangeDictionary<int, ITradeValue>(true);
        private readonly Dictionary<ITradeValue, int> weights = new Dictionary<ITradeValue, int>();

        public override string Name
        {
            get { return "probability"; }
        }

        public RangeDictionary<int, ITradeValue> Ranges
        {
            get { return ranges; }
        }

        public int TotalWeight { get; private set; }

        public void AddEvent(int weight, ITradeValue value)
        {
            ranges.Add(TotalWeight, value);
            weights[value] = weight;
            TotalWeight += weight;
        }

        /// <summary>
        /// The value whose band holds the weight, which goes from 0 to TotalWeight - 1.
        /// </summary>
        public ITradeValue GetValue(int weight)
        {
            return ranges.Get(weight);
        }

        /// <summary>
        /// The chance of the value, in percent; 0 for a value that is none of the events.
        /// </summary>
        public int GetProbability(ITradeValue value)
        {
            int weight;
            return TotalWeight > 0 && weights.TryGetValue(value, out weight) ? weight * 100 / TotalWeight : 0;
        }
    }
}
