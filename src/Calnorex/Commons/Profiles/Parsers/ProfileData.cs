using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using log4net;

namespace Calnorex.Commons.Profiles.Parsers
{
    /// <summary>
    /// The keys and values read from the profile files.
    /// </summary>
    public class ProfileData : Dictionary<string, string>
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sets each settable static property of type whose name is a key to that key's value,
        /// converted to the property's type: numbers with '.' as the decimal point, bool, and
        /// string arrays from comma separated values. Keys without a property are ignored.
        /// </summary>
        public void Fill(Type type)
        {
            foreach (var pair in this)
            {
                PropertyInfo property = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Static);
                if (property == null || !property.CanWrite)
                {
                    log.DebugFormat("{0} has no property {1}", type.Name, pair.Key);
                    continue;
                }
                property.SetValue(null, Convert(pair.Key, pair.Value, property.PropertyType), null);
            }
        }

        private static object Convert(string key, string value, Type type)
        {
            try
            {
                if (type == typeof(string))
                {
                    return value;
                }
                if (type == typeof(string[]))
                {
                    return value.Length == 0 ? new string[0] : Array.ConvertAll(value.Split(','), s => s.Trim());
                }
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException e)
            {
                throw new FormatException(string.Format("Profile key {0}: '{1}' is not a {2}", key, value, type.Name), e);
            }
        }
    }
}
