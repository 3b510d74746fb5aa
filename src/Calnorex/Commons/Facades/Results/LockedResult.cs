#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;

#endregion

namespace Calnorex.Commons.Facades.Results
{
    /// <summary>
    /// It cannot be done because a lock is shut: the lock, and those of its conditions that are
    /// not met.
    /// </summary>
    public class LockedResult : ICanDoItResult
    {
        public LockedResult(Lock lockObject, IEnumerable<IUnlockCondition> unaccomplishedConditions)
        {
            Lock = lockObject;
            UnaccomplishedConditions = new List<IUnlockCondition>(unaccomplishedConditions);
        }

        public bool Success
        {
            get { return false; }
        }

        public Lock Lock { get; private set; }

        public ICollection<IUnlockCondition> UnaccomplishedConditions { get; private set; }
    }
}
