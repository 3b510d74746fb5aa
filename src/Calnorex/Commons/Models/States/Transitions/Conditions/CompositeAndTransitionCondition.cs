#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.States;

#endregion

namespace Calnorex.Commons.Models.States.Transitions.Conditions
{
    /// <summary>
    /// Met when every condition in it is met; an empty one is always met. Its time reference is
    /// the latest of its conditions'.
    /// </summary>
    public class CompositeAndTransitionCondition : ITransitionCondition, ITimeReference
    {
        private readonly List<ITransitionCondition> conditions = new List<ITransitionCondition>();

        public CompositeAndTransitionCondition(IEnumerable<ITransitionCondition> conditions)
        {
            this.conditions.AddRange(conditions);
        }

        public bool IsEmpty
        {
            get { return conditions.Count == 0; }
        }

        public IEnumerable<ITransitionCondition> Conditions
        {
            get { return conditions; }
        }

        public ITimeReference TimeConsumed
        {
            get { return this; }
        }

        public bool IsMet(IStateful stateful)
        {
            return conditions.TrueForAll(condition => condition.IsMet(stateful));
        }

        public DateTime Apply(DateTime time)
        {
            DateTime latest = time;
            foreach (ITransitionCondition condition in conditions)
            {
                DateTime reference = condition.TimeConsumed.Apply(time);
                if (reference > latest)
                {
                    latest = reference;
                }
            }
            return latest;
        }

        /// <summary>
        /// The seconds that the conditions want spent in the state; 0 when none counts time.
        /// </summary>
        public int Seconds
        {
            get
            {
                int seconds = 0;
                foreach (ITransitionCondition condition in conditions)
                {
                    ElapsedTimeTransitionCondition elapsed = condition as ElapsedTimeTransitionCondition;
                    if (elapsed != null)
                    {
                        seconds = Math.Max(seconds, elapsed.Seconds);
                    }
                }
                return seconds;
            }
        }
    }
}
