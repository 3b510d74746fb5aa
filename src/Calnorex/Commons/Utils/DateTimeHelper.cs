using System;
using System.Collections.Generic;
using Calnorex.Commons.Locale;

namespace Calnorex.Commons.Utils
{
    /// <summary>
    /// Times exchanged with the server are milliseconds since 1970-01-01 UTC; times shown to the
    /// player are local.
    /// </summary>
    public static class DateTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Locale keys of the units, largest first, each with its length in seconds. Each text
        /// shows the amount through the replacement {value}, for example "{value}h".
        /// </summary>
        private static readonly KeyValuePair<string, int>[] Units =
        {
            new KeyValuePair<string, int>("Text.Time.Days", 86400),
            new KeyValuePair<string, int>("Text.Time.Hours", 3600),
            new KeyValuePair<string, int>("Text.Time.Minutes", 60),
            new KeyValuePair<string, int>("Text.Time.Seconds", 1)
        };

        private static float lastEngineTime;
        private static DateTime lastWallTime = DateTime.UtcNow;
        private static TimeSpan ahead = TimeSpan.Zero;

        /// <summary>
        /// Local time now.
        /// </summary>
        public static DateTime Current()
        {
            return DateTime.Now + Ahead();
        }

        /// <summary>
        /// UTC time now, stamped on what is executed and sent to the server.
        /// </summary>
        public static DateTime ExecutionTime()
        {
            return DateTime.UtcNow + Ahead();
        }

        /// <summary>
        /// How far the engine's real time has run ahead of the wall clock (an engine that runs
        /// its frames faster than they last): the game's clock keeps up with its frames and goes
        /// back only when the engine starts over.
        /// </summary>
        private static TimeSpan Ahead()
        {
            float engineTime = UnityEngine.Time.realtimeSinceStartup;
            DateTime wallTime = DateTime.UtcNow;
            double run = engineTime - lastEngineTime;
            double passed = (wallTime - lastWallTime).TotalSeconds;
            if (run < 0)
            {
                // The engine started over: so does the clock.
                ahead = TimeSpan.Zero;
            }
            else if (run > passed)
            {
                ahead += TimeSpan.FromSeconds(run - passed);
            }
            lastEngineTime = engineTime;
            lastWallTime = wallTime;
            return ahead;
        }

        /// <summary>
        /// The local time of a timestamp in milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static DateTime GetDateTime(long timestamp)
        {
            return Epoch.AddMilliseconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; a time of unspecified kind counts as local.
        /// </summary>
        public static long GetTimestamp(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        /// <summary>
        /// A remaining time by its two largest units, the smaller one left out when it is zero:
        /// 93784 seconds give "1d 2h", 125 give "2m 5s". Fractions of a second are dropped and a
        /// negative time shows as zero seconds.
        /// </summary>
        public static string Format(float seconds, I18n i18n)
        {
            return Format(seconds, i18n, 2);
        }

        /// <summary>
        /// A time by its largest unit only, rounded down: 7199 seconds give "1h".
        /// </summary>
        public static string RoundFloorFormat(float seconds, I18n i18n)
        {
            return Format(seconds, i18n, 1);
        }

        private static string Format(float seconds, I18n i18n, int maxUnits)
        {
            long rest = seconds > 0 ? (long)seconds : 0;
            int first = 0;
            while (first < Units.Length - 1 && rest < Units[first].Value)
            {
                first++;
            }
            var parts = new List<string>();
            for (int i = first; i < Units.Length && i < first + maxUnits; i++)
            {
                long amount = rest / Units[i].Value;
                rest %= Units[i].Value;
                if (amount > 0 || parts.Count == 0)
                {
                    parts.Add(FormatUnit(Units[i].Key, amount, i18n));
                }
            }
            return string.Join(" ", parts.ToArray());
        }

        private static string FormatUnit(string key, long amount, I18n i18n)
        {
            return i18n.GetText(key, new Dictionary<string, object> { { "value", amount } });
        }
    }
}
