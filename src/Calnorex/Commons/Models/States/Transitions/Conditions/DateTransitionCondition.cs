/*
 * A transition condition met once the current time reaches a fixed date; through TimeConsumed it
 * is also its own time reference.
 */
#region

using System;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Models.States.Transitions.Conditions
{
    /// <summary>
    /// Met from a date on (transition "date").
    /// </summary>
    public class DateTransitionCondition : ITransitionCondition, ITimeReference
    {
        public DateTransitionCondition(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; private set; }

        public ITimeReference TimeConsumed
        {
            get { return this; }
        }

        public bool IsMet(IStateful stateful)
        {
            // Inclusive: the condition is already met at the instant the current time equals Date.
            return DateTimeHelper.Current() >= Date;
        }

        public DateTime Apply(DateTime time)
        {
            // Gives the later of the two times, so a time an hour before Date becomes Date, and a
            // time after Date is kept.
            return time > Date ? time : Date;
        }
    }
}
