#region

using Calnorex.Commons.Models.Stats.Definitions;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// A stat whose value reaches levels (the player's and the hero's experience).
    /// </summary>
    public class LeveledStat : Stat
    {
        public LeveledStat(LeveledStatDefinition definition, int value) : base(definition, value)
        {
        }

        public LeveledStatDefinition LeveledStatDefinition
        {
            get { return (LeveledStatDefinition)Definition; }
        }

        /// <summary>
        /// The level of the current value.
        /// </summary>
        public LevelDefinition GetLevel()
        {
            return GetLevelByValue(Value);
        }

        public LevelDefinition GetLevelByValue(int value)
        {
            return LeveledStatDefinition.GetLevelByValue(value);
        }

        /// <summary>
        /// The value that level num takes.
        /// </summary>
        public int GetRequiredValue(int num)
        {
            return LeveledStatDefinition.GetRequiredValue(num);
        }
    }
}
