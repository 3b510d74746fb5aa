/*
 * Holds grid definitions keyed by code and answers existence checks, single lookups and full
 * listings.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Grids.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Grids
{
    /// <summary>
    /// The grids of the grid settings, by code.
    /// </summary>
    public class GridSettings : ISettings
    {
        private readonly Dictionary<int, GridDefinition> definitions;

        public GridSettings(Dictionary<int, GridDefinition> definitions)
        {
            // The dictionary passed in is kept as it is, so later changes to it show through here.
            this.definitions = definitions;
        }

        public bool ExistsDefinition(int code)
        {
            return definitions.ContainsKey(code);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public GridDefinition GetDefinition(int code)
        {
            GridDefinition definition;
            // Where a missing code is expected, call ExistsDefinition first, because this lookup
            // throws on a miss.
            if (definitions.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No grid for code " + code);
        }

        public IEnumerable<GridDefinition> GetDefinitions()
        {
            // A view over the dictionary's values; no copy is made.
            return definitions.Values;
        }
    }
}
