#region

using System;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met between two dates (lock "date"); a missing end leaves that side open.
    /// </summary>
    public class DateUnlockCondition : IUnlockCondition
    {
        public DateUnlockCondition(DateTime? from, DateTime? to)
        {
            From = from;
            To = to;
        }

        public string Name
        {
            get { return "date"; }
        }

        public DateTime? From { get; private set; }

        public DateTime? To { get; private set; }
    }
}
