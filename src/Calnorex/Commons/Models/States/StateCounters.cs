#region

using System.Collections;
using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.States
{
    /// <summary>
    /// Named counts kept by a stateful item (its "level", how often it was sped up, ...). On a
    /// state action or transition the counters are the amounts it adds, read from the extra
    /// attributes of the action in the item settings: level="1" adds one to the level.
    /// </summary>
    public class StateCounters : IEnumerable<KeyValuePair<string, int>>
    {
        private readonly Dictionary<string, int> counters = new Dictionary<string, int>();

        public StateCounters()
        {
        }

        public StateCounters(IDictionary<string, int> values)
        {
            if (values != null)
            {
                foreach (KeyValuePair<string, int> value in values)
                {
                    counters[value.Key] = value.Value;
                }
            }
        }

        public int Count
        {
            get { return counters.Count; }
        }

        /// <summary>
        /// Zero for a counter never set.
        /// </summary>
        public int GetValue(string name)
        {
            int value;
            counters.TryGetValue(name, out value);
            return value;
        }

        public bool Contains(string name)
        {
            return counters.ContainsKey(name);
        }

        public void SetValue(string name, int value)
        {
            counters[name] = value;
        }

        /// <summary>
        /// Adds each amount of the other counters to the counter of the same name.
        /// </summary>
        public void Add(StateCounters amounts)
        {
            if (amounts == null)
            {
                return;
            }
            foreach (KeyValuePair<string, int> amount in amounts)
            {
                SetValue(amount.Key, GetValue(amount.Key) + amount.Value);
            }
        }

        public IEnumerator<KeyValuePair<string, int>> GetEnumerator()
        {
            return counters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
