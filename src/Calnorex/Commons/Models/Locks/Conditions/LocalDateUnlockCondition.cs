#region

using System;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met on the given days of the month, months and days of the week, in local time (lock
    /// "localDate"); an empty list allows any.
    /// </summary>
    public class LocalDateUnlockCondition : IUnlockCondition
    {
        public LocalDateUnlockCondition(int[] days, int[] months, DayOfWeek[] daysOfWeek)
        {
            Days = days;
            Months = months;
            DaysOfWeek = daysOfWeek;
        }

        public string Name
        {
            get { return "localDate"; }
        }

        public int[] Days { get; private set; }

        public int[] Months { get; private set; }

        public DayOfWeek[] DaysOfWeek { get; private set; }
    }
}
