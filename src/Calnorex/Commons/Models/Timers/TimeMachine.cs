#region

using System;
using Calnorex.Commons.Models.Timers.Definitions;

#endregion

namespace Calnorex.Commons.Models.Timers
{
    /// <summary>
    /// A running time machine: TimeRef is when its current sleep began, so it wakes
    /// AsleepTimeSpan seconds after TimeRef (InitialTimeSpan for a new one), stays awake
    /// AwakeTimeSpan seconds, and sleeps again.
    /// </summary>
    public class TimeMachine
    {
        public TimeMachine(TimeMachineDefinition definition, DateTime timeRef)
        {
            Definition = definition;
            TimeRef = timeRef;
        }

        public TimeMachineDefinition Definition { get; private set; }

        public DateTime TimeRef { get; set; }

        public int Code
        {
            get { return Definition.Code; }
        }

        public DateTime GetWakeUpTime()
        {
            return TimeRef.AddSeconds(Definition.AsleepTimeSpan);
        }

        public bool IsAwake(DateTime time)
        {
            DateTime wakeUp = GetWakeUpTime();
            if (time < wakeUp)
            {
                return false;
            }
            if (!Definition.AwakeTimeSpan.HasValue)
            {
                return true;
            }
            double period = Definition.AwakeTimeSpan.Value + Definition.AsleepTimeSpan;
            double sinceWakeUp = (time - wakeUp).TotalSeconds;
            return period <= 0 || sinceWakeUp % period < Definition.AwakeTimeSpan.Value;
        }
    }
}
