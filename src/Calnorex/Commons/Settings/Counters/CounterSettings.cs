/*
 * Holds counter definitions keyed by code and answers existence checks, single lookups and full
 * listings.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Counters.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Counters
{
    /// <summary>
    /// The counters of the counter settings, by code.
    /// </summary>
    public class CounterSettings : ISettings
    {
        private readonly Dictionary<int, CounterDefinition> counters;

        public CounterSettings(Dictionary<int, CounterDefinition> counters)
        {
            // The dictionary passed in is kept as it is, so later changes to it show through here.
            this.counters = counters;
        }

        public bool ExistsCounterDefinition(int code)
        {
            return counters.ContainsKey(code);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public CounterDefinition GetCounterDefinition(int code)
        {
            CounterDefinition definition;
            // A single TryGetValue lookup; a miss becomes an exception whose message names the
            // code.
            if (counters.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No counter for code " + code);
        }

        public IEnumerable<CounterDefinition> GetCounterDefinitions()
        {
            // A view over the dictionary's values, in no set order.
            return counters.Values;
        }
    }
}
