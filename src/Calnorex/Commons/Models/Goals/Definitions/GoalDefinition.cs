using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.Goals.Definitions
{
    /// <summary>
    /// A goal of the goal settings: the tasks to do, the lock that opens it to the player, the
    /// reward it gives once collected, and how it shows (Visible goals are achievements, listed
    /// under their Categories).
    /// </summary>
    public class GoalDefinition
    {
        public GoalDefinition(int code, string name, DateTime? expirationDate, bool collectable, bool visible, HashSet<string> categories, Lock lockObject, ITradeValue reward, IList<TaskDefinition> tasks)
        {
            Code = code;
            Name = name;
            ExpirationDate = expirationDate;
            Collectable = collectable;
            Visible = visible;
            Categories = categories ?? new HashSet<string>();
            Lock = lockObject;
            Reward = reward;
            Tasks = tasks ?? new List<TaskDefinition>();
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Null when the goal never expires.
        /// </summary>
        public DateTime? ExpirationDate { get; private set; }

        public bool Collectable { get; private set; }

        public bool Visible { get; private set; }

        public HashSet<string> Categories { get; private set; }

        /// <summary>
        /// Null when the goal opens at once.
        /// </summary>
        public Lock Lock { get; private set; }

        public ITradeValue Reward { get; private set; }

        public IList<TaskDefinition> Tasks { get; private set; }
    }
}
