#region

using System;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// A stat that goes up by one every IncrementLapse seconds since its reference time, up to
    /// the value of its max stat.
    /// </summary>
    public class TimeBasedStat : Stat
    {
        public TimeBasedStat(TimeBasedStatDefinition definition, int value, IStat maxStat, DateTime refTime) : base(definition, value)
        {
            MaxStat = maxStat;
            RefTime = refTime;
        }

        public IStat MaxStat { get; private set; }

        public DateTime RefTime { get; private set; }

        public override int Value
        {
            get
            {
                int lapse = ((TimeBasedStatDefinition)Definition).IncrementLapse;
                int grown = lapse > 0 ? (int)((DateTimeHelper.Current() - RefTime).TotalSeconds / lapse) : 0;
                int value = base.Value;
                return value >= MaxStat.Value ? value : Math.Min(MaxStat.Value, value + grown);
            }
        }

        /// <summary>
        /// What has grown becomes part of the value, counted from now on.
        /// </summary>
        public override void Apply()
        {
            base.Apply();
            RefTime = DateTimeHelper.Current();
        }
    }
}
