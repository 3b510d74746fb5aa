#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Daos.Incidents
{
    /// <summary>
    /// The incidents of this run, kept in memory: the last time and info saved under each code.
    /// </summary>
    public class CacheIncidentDao : IIncidentDao
    {
        private readonly Dictionary<string, KeyValuePair<DateTime, string>> incidents = new Dictionary<string, KeyValuePair<DateTime, string>>();

        public DateTime? GetLastTime(string code)
        {
            KeyValuePair<DateTime, string> incident;
            return incidents.TryGetValue(code, out incident) ? incident.Key : (DateTime?)null;
        }

        public void Save(string code, string info)
        {
            incidents[code] = new KeyValuePair<DateTime, string>(DateTimeHelper.Current(), info);
        }
    }
}
