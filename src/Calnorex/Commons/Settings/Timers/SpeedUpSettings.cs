#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Timers.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Timers
{
    /// <summary>
    /// The speed-up costs of the general settings, by code.
    /// </summary>
    public class SpeedUpSettings : ISettings
    {
        private readonly Dictionary<string, SpeedUpDefinition> definitions;

        public SpeedUpSettings(Dictionary<string, SpeedUpDefinition> definitions)
        {
            this.definitions = definitions;
        }

        /// <summary>
        /// Null for an unknown code.
        /// </summary>
        public SpeedUpDefinition GetDefinition(string code)
        {
            SpeedUpDefinition definition;
            return code != null && definitions.TryGetValue(code, out definition) ? definition : null;
        }
    }
}
