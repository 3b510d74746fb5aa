using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using log4net;
using UnityEngine;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Settings
{
    /// <summary>
    /// Properties of the local installation ("Data/local.properties"): one "key = value" a line,
    /// lines starting with '#' are comments. Values set later (for example by the host page)
    /// replace the ones read from the file.
    /// </summary>
    public static class LocalProperties
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        /// <summary>
        /// Reads the text asset at path + extension; a missing file leaves the properties as they
        /// are.
        /// </summary>
        public static void LoadFromResources(string path, string extension)
        {
            TextAsset asset = AssetsManager.Load2<TextAsset>(path + extension);
            if (asset == null)
            {
                log.WarnFormat("Local properties not found: {0}{1}", path, extension);
                return;
            }
            foreach (var pair in Parse(asset.text))
            {
                properties[pair.Key] = pair.Value;
            }
        }

        public static void Set(string key, string value)
        {
            properties[key] = value;
        }

        /// <summary>
        /// Null when the key is not set.
        /// </summary>
        public static string GetStringProperty(string key)
        {
            string value;
            return properties.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Null when the key is not set or its value is not an integer.
        /// </summary>
        public static int? GetIntProperty(string key)
        {
            int value;
            return int.TryParse(GetStringProperty(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
        }

        /// <summary>
        /// Null when the key is not set or its value is not a number ('.' is the decimal point).
        /// </summary>
        public static float? GetFloatProperty(string key)
        {
            float value;
            return float.TryParse(GetStringProperty(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (float?)null;
        }

        /// <summary>
        /// Reads "key = value" lines. Blank lines and lines starting with '#' or '!' are skipped;
        /// key and value are trimmed, and a later key replaces an earlier one.
        /// </summary>
        public static Dictionary<string, string> Parse(string text)
        {
            var result = new Dictionary<string, string>();
            var reader = new StringReader(text);
            string line;
            int number = 0;
            while ((line = reader.ReadLine()) != null)
            {
                number++;
                line = line.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == '!')
                {
                    continue;
                }
                int separator = line.IndexOf('=');
                if (separator <= 0)
                {
                    throw new FormatException(string.Format("Line {0} is not 'key = value': {1}", number, line));
                }
                result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return result;
        }
    }
}
