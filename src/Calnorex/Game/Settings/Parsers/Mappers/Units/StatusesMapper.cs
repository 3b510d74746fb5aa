using System.Collections.Generic;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    /// <summary>
    /// What the statuses and skills share in the settings.
    /// </summary>
    public static class StatusesMapper
    {
        /// <summary>
        /// Parameters written "name=value" and separated by commas, as "triggerAttack=base,
        /// hitsDuration=2". A null or empty text gives no parameters; names and values are
        /// trimmed, and a later name replaces an earlier one.
        /// </summary>
        public static Dictionary<string, string> ParseParameters(string source)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(source))
            {
                foreach (string parameter in CsvHelper.GetStrings(source))
                {
                    int equals = parameter.IndexOf('=');
                    parameters[parameter.Substring(0, equals).Trim()] = parameter.Substring(equals + 1).Trim();
                }
            }
            return parameters;
        }
    }
}
