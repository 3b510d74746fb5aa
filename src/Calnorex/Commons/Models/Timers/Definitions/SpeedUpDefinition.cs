#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Timers.Definitions
{
    /// <summary>
    /// What it costs to skip the time left (general settings "speedUpCostConfig"): from each
    /// entry's From seconds on, every Value seconds (or part of them) cost that entry's Cost.
    /// </summary>
    public class SpeedUpDefinition
    {
        private readonly List<Entry> entries = new List<Entry>();

        public SpeedUpDefinition(string code)
        {
            Code = code;
        }

        public string Code { get; private set; }

        /// <summary>
        /// Entries go in the order of their From.
        /// </summary>
        public void AddEntry(int from, int value, ITradeValue cost)
        {
            entries.Add(new Entry(from, value, cost));
            entries.Sort((a, b) => a.From.CompareTo(b.From));
        }

        /// <summary>
        /// The entry for that many seconds left: the last whose From they reach; null when none.
        /// </summary>
        public Entry GetEntry(int seconds)
        {
            Entry found = null;
            foreach (Entry entry in entries)
            {
                if (entry.From <= seconds)
                {
                    found = entry;
                }
            }
            return found;
        }

        /// <summary>
        /// How many times the entry's cost is paid for that many seconds left.
        /// </summary>
        public int GetTimes(int seconds)
        {
            Entry entry = GetEntry(seconds);
            if (entry == null || seconds <= 0)
            {
                return 0;
            }
            return entry.Value > 0 ? (seconds + entry.Value - 1) / entry.Value : 1;
        }

        public class Entry
        {
            public Entry(int from, int value, ITradeValue cost)
            {
                From = from;
                Value = value;
                Cost = cost;
            }

            public int From { get; private set; }

            public int Value { get; private set; }

            public ITradeValue Cost { get; private set; }
        }
    }
}
