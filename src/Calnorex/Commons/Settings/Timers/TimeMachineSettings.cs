#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Timers.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Timers
{
    /// <summary>
    /// The time machines of every settings file, by code; they are added as the files that
    /// declare them are read.
    /// </summary>
    public class TimeMachineSettings : ISettings
    {
        private readonly Dictionary<int, TimeMachineDefinition> definitions = new Dictionary<int, TimeMachineDefinition>();

        public bool ExistsDefinition(int code)
        {
            return definitions.ContainsKey(code);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public TimeMachineDefinition GetDefinition(int code)
        {
            TimeMachineDefinition definition;
            if (definitions.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No time machine for code " + code);
        }

        public IEnumerable<TimeMachineDefinition> GetDefinitions()
        {
            return definitions.Values;
        }

        public void AddDefinition(TimeMachineDefinition definition)
        {
            definitions[definition.Code] = definition;
        }
    }
}
