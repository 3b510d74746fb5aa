#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Locks.Conditions;

#endregion

namespace Calnorex.Commons.Models.Locks
{
    /// <summary>
    /// What must hold before something may be done (lock settings, "lock"): a list of unlock
    /// conditions, all of which must be met, unless the lock was opened early (bought). A
    /// buyable capability says what opening it early costs.
    /// </summary>
    public class Lock : Capable
    {
        private readonly List<IUnlockCondition> conditions = new List<IUnlockCondition>();

        public Lock(int id)
        {
            Id = id;
        }

        /// <summary>
        /// -1 for a lock without an id of its own (written inside what it locks).
        /// </summary>
        public int Id { get; private set; }

        public void AddUnlockCondition(IUnlockCondition condition)
        {
            conditions.Add(condition);
        }

        public IList<IUnlockCondition> GetUnlockConditions()
        {
            return conditions;
        }

        public IEnumerable<T> GetUnlockConditions<T>() where T : IUnlockCondition
        {
            foreach (IUnlockCondition condition in conditions)
            {
                if (condition is T)
                {
                    yield return (T)condition;
                }
            }
        }

        /// <summary>
        /// The first condition of that type; null (default) when there is none.
        /// </summary>
        public T GetUnlockCondition<T>() where T : IUnlockCondition
        {
            foreach (T condition in GetUnlockConditions<T>())
            {
                return condition;
            }
            return default(T);
        }

        public override string ToString()
        {
            return "Lock " + Id;
        }
    }
}
