#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Stats
{
    /// <summary>
    /// The definitions of the player's stats, by unit, from the general settings.
    /// </summary>
    public class StatSettings : ISettings
    {
        private readonly Dictionary<IStatUnit, IStatDefinition> definitions;

        public StatSettings(Dictionary<IStatUnit, IStatDefinition> definitions)
        {
            this.definitions = definitions;
        }

        /// <summary>
        /// Null for a unit with no definition.
        /// </summary>
        public IStatDefinition GetDefinition(IStatUnit unit)
        {
            IStatDefinition definition;
            return definitions.TryGetValue(unit, out definition) ? definition : null;
        }

        public T GetDefinition<T>(IStatUnit unit) where T : class, IStatDefinition
        {
            return GetDefinition(unit) as T;
        }

        public IEnumerable<IStatDefinition> GetDefinitions()
        {
            return definitions.Values;
        }
    }
}
