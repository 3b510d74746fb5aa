using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Events
{
    /// <summary>
    /// Base of every event sent through the BasicEventManager. Listeners are added per event
    /// type; TargetId narrows an event to the listeners added for that target.
    /// </summary>
    public abstract class BasicEventArgs : EventArgs
    {
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        protected BasicEventArgs() : this(1)
        {
        }

        /// <summary>
        /// Count is how many times this one event counts, for example towards a goal.
        /// </summary>
        protected BasicEventArgs(int count)
        {
            Count = count;
        }

        public abstract string Name { get; }

        /// <summary>
        /// Null when the event has no target; only listeners added without a target hear it then.
        /// </summary>
        public virtual object TargetId
        {
            get { return null; }
        }

        public int Count { get; private set; }

        /// <summary>
        /// Named amounts that come with the event (units killed, spells used, ...).
        /// </summary>
        public IDictionary<string, int> Counts
        {
            get { return counts; }
        }

        /// <summary>
        /// Adding a name twice adds the amounts up.
        /// </summary>
        protected void AddCount(string name, int count)
        {
            int current;
            counts.TryGetValue(name, out current);
            counts[name] = current + count;
        }
    }
}
