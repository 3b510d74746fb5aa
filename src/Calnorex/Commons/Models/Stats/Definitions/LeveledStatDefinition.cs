#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Stats.Definitions
{
    /// <summary>
    /// A stat with levels. Past the last level, when LastLevelLoop is above zero, a new level
    /// comes every LastLevelLoop more, with the last level's reward; otherwise the last level is
    /// the top.
    /// </summary>
    public class LeveledStatDefinition : IStatDefinition
    {
        private readonly List<LevelDefinition> levels;

        /// <summary>
        /// The levels in the order of their numbers.
        /// </summary>
        public LeveledStatDefinition(IStatUnit unit, IEnumerable<LevelDefinition> levels, int lastLevelLoop)
        {
            Unit = unit;
            this.levels = new List<LevelDefinition>(levels);
            this.levels.Sort((a, b) => a.Num.CompareTo(b.Num));
            LastLevelLoop = lastLevelLoop;
        }

        public IStatUnit Unit { get; private set; }

        public int LastLevelLoop { get; private set; }

        public LevelDefinition GetLastLevel()
        {
            return levels[levels.Count - 1];
        }

        /// <summary>
        /// Null for a level past the top.
        /// </summary>
        public LevelDefinition GetLevelByNum(int num)
        {
            foreach (LevelDefinition level in levels)
            {
                if (level.Num == num)
                {
                    return level;
                }
            }
            LevelDefinition last = GetLastLevel();
            if (num > last.Num && LastLevelLoop > 0)
            {
                return new LevelDefinition(num, last.Required + (num - last.Num) * LastLevelLoop, last.Reward);
            }
            return null;
        }

        /// <summary>
        /// The highest level whose required value the value reaches; the first level below it.
        /// </summary>
        public LevelDefinition GetLevelByValue(int value)
        {
            LevelDefinition found = levels[0];
            foreach (LevelDefinition level in levels)
            {
                if (level.Required <= value)
                {
                    found = level;
                }
            }
            LevelDefinition last = GetLastLevel();
            if (found == last && LastLevelLoop > 0)
            {
                return GetLevelByNum(last.Num + (value - last.Required) / LastLevelLoop);
            }
            return found;
        }

        /// <summary>
        /// The value level num takes; for a level past the top, the top's.
        /// </summary>
        public int GetRequiredValue(int num)
        {
            LevelDefinition level = GetLevelByNum(num);
            return level != null ? level.Required : GetLastLevel().Required;
        }
    }
}
