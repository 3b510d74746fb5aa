#region

using System;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Models.States.Transitions.Conditions
{
    /// <summary>
    /// Met once the stateful has been a number of seconds in its state (transition "time").
    /// </summary>
    public class ElapsedTimeTransitionCondition : ITransitionCondition, ITimeReference
    {
        public ElapsedTimeTransitionCondition(int seconds)
        {
            Seconds = seconds;
        }

        public int Seconds { get; private set; }

        public ITimeReference TimeConsumed
        {
            get { return this; }
        }

        public bool IsMet(IStateful stateful)
        {
            return DateTimeHelper.Current() >= Apply(stateful.Since);
        }

        public DateTime Apply(DateTime time)
        {
            return time.AddSeconds(Seconds);
        }
    }
}
