using System;
using System.Collections.Generic;
using System.Globalization;
using Calnorex.Commons.Models.Flags;

namespace Calnorex.Commons.Models.Notices
{
    /// <summary>
    /// A notice the server left for the player (a reward, a report, a message), of a type
    /// (NoticeType), with its flags (NoticeFlag) and its info by key.
    /// </summary>
    public class Notice
    {
        private readonly Dictionary<string, object> info;

        public Notice(long id, int type, BitmaskFlagSet flags, Dictionary<string, object> info)
        {
            Id = id;
            Type = type;
            Flags = flags;
            this.info = info ?? new Dictionary<string, object>();
        }

        public long Id { get; private set; }

        public int Type { get; private set; }

        public BitmaskFlagSet Flags { get; private set; }

        /// <summary>
        /// The default of T when the info has no such key; numbers are converted to T.
        /// </summary>
        public T Get<T>(string key)
        {
            object value;
            if (!info.TryGetValue(key, out value) || value == null)
            {
                return default(T);
            }
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
