#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;

#endregion

namespace Calnorex.Commons.Settings.Locks
{
    /// <summary>
    /// Every lock with an id, from whichever settings file declares or refers to it, so that a
    /// lock written once can be named from elsewhere ("id-ref") and opened early by its id.
    /// </summary>
    public class LockSettings : ISettings
    {
        private readonly Dictionary<int, Lock> locks = new Dictionary<int, Lock>();

        public bool HasLock(int id)
        {
            return locks.ContainsKey(id);
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public Lock GetLock(int id)
        {
            Lock lockObject;
            locks.TryGetValue(id, out lockObject);
            return lockObject;
        }

        /// <summary>
        /// A lock without an id of its own (-1) is not kept.
        /// </summary>
        public void AddLock(Lock lockObject)
        {
            if (lockObject.Id != -1)
            {
                locks[lockObject.Id] = lockObject;
            }
        }
    }
}
