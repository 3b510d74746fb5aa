/*
 * Collects required stat values and required stat levels per stat unit, all compared with one
 * shared operator. The requirements are filled in after construction through the Add methods.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Stats;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the player's stats reach the required values and levels (lock "stats"), each
    /// compared by the operator.
    /// </summary>
    public class UserStatsUnlockCondition : IUnlockCondition
    {
        private readonly Dictionary<StatUnit, int> requiredValues = new Dictionary<StatUnit, int>();
        private readonly Dictionary<StatUnit, int> requiredLevels = new Dictionary<StatUnit, int>();

        public UserStatsUnlockCondition(IRelationalOperator<int> relationalOperator)
        {
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "stats"; }
        }

        public IRelationalOperator<int> Operator { get; private set; }

        /// <summary>
        /// Exposes the live dictionary, not a copy, so changes made through it also change this
        /// condition.
        /// </summary>
        public IDictionary<StatUnit, int> RequiredValues
        {
            get { return requiredValues; }
        }

        public IDictionary<StatUnit, int> RequiredLevels
        {
            get { return requiredLevels; }
        }

        public void AddRequiredValue(StatUnit unit, int value)
        {
            // Uses indexer assignment, so adding the same unit twice keeps the later value instead
            // of throwing.
            requiredValues[unit] = value;
        }

        public void AddRequiredLevel(StatUnit unit, int level)
        {
            requiredLevels[unit] = level;
        }

        public bool RequiresLevel(StatUnit unit)
        {
            return requiredLevels.ContainsKey(unit);
        }

        /// <summary>
        /// 0 when the unit's level is not required.
        /// </summary>
        public int GetRequiredLevel(StatUnit unit)
        {
            // On a miss, TryGetValue leaves level at 0, so a unit with no requirement and one with
            // a required level of 0 both return 0. RequiresLevel tells them apart.
            int level;
            requiredLevels.TryGetValue(unit, out level);
            return level;
        }
    }
}
