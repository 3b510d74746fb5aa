using Calnorex.Commons.Models.Stats;

namespace Calnorex.Commons.Events.Stats
{
    /// <summary>
    /// A stat of the player changed by Count; sent for the stat's unit name.
    /// </summary>
    public abstract class StatEventArgs : BasicEventArgs
    {
        protected StatEventArgs(IStatUnit unit, int count) : base(count)
        {
            Unit = unit;
        }

        public IStatUnit Unit { get; private set; }

        public override object TargetId
        {
            get { return Unit.Name; }
        }
    }

    /// <summary>
    /// The player earned Count of a stat.
    /// </summary>
    public class EarnStatEventArgs : StatEventArgs
    {
        public EarnStatEventArgs(IStatUnit unit, int count) : base(unit, count)
        {
        }

        public override string Name
        {
            get { return "EARN_STAT"; }
        }
    }

    /// <summary>
    /// The player spent Count of a stat.
    /// </summary>
    public class SpendStatEventArgs : StatEventArgs
    {
        public SpendStatEventArgs(IStatUnit unit, int count) : base(unit, count)
        {
        }

        public override string Name
        {
            get { return "SPEND_STAT"; }
        }
    }

    /// <summary>
    /// A leveled stat of the player reached Level.
    /// </summary>
    public class LevelUpEventArgs : StatEventArgs
    {
        public LevelUpEventArgs(IStatUnit unit, int level) : base(unit, 1)
        {
            Level = level;
        }

        public override string Name
        {
            get { return "LEVEL_UP"; }
        }

        public int Level { get; private set; }
    }

    /// <summary>
    /// The player's stats were saved with changes.
    /// </summary>
    public class StatsUpdateEventArgs : BasicEventArgs
    {
        public StatsUpdateEventArgs(UserStats stats)
        {
            Stats = stats;
        }

        public override string Name
        {
            get { return "STATS_UPDATE"; }
        }

        public UserStats Stats { get; private set; }
    }
}
