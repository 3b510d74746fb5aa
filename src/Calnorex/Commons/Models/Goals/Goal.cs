using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Models.Goals
{
    using Calnorex.Commons.Models.Goals.Definitions;

    /// <summary>
    /// A goal the player has: when it opened and was completed, whether it was shown and
    /// collected, and its tasks by code.
    /// </summary>
    public class Goal : IMission
    {
        private GoalDefinition definition;

        public Goal(int code, DateTime startTime, DateTime? completeTime, bool wasShown, bool collected)
        {
            Code = code;
            StartTime = startTime;
            CompleteTime = completeTime;
            WasShown = wasShown;
            Collected = collected;
            Tasks = new Dictionary<int, Task>();
        }

        public int Code { get; private set; }

        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Null while the goal is not completed.
        /// </summary>
        public DateTime? CompleteTime { get; private set; }

        public bool WasShown { get; set; }

        public bool Collected { get; set; }

        public Dictionary<int, Task> Tasks { get; private set; }

        public GoalDefinition Definition
        {
            get
            {
                if (definition == null)
                {
                    definition = SettingsModel.Instance.GetSettings<GoalSettings>().GetGoalDefinition(Code);
                }
                return definition;
            }
        }

        /// <summary>
        /// Completed once completed, even past its expiration date; otherwise expired when that
        /// date passed, else active.
        /// </summary>
        public IGoalState State
        {
            get
            {
                if (CompleteTime != null)
                {
                    return GoalState.Completed;
                }
                DateTime? expiration = Definition.ExpirationDate;
                return expiration != null && DateTimeHelper.Current() >= expiration ? GoalState.Expired : GoalState.Active;
            }
        }

        public bool WasCollected()
        {
            return Collected;
        }

        /// <summary>
        /// Passes the event to the tasks of an active goal; true when one of them counted it.
        /// </summary>
        public bool NotifyEvent(BasicEventArgs args)
        {
            if (State != GoalState.Active)
            {
                return false;
            }
            bool notified = false;
            foreach (Task task in Tasks.Values)
            {
                notified |= task.NotifyEvent(args);
            }
            return notified;
        }

        /// <summary>
        /// True when every task of the goal's definition is done.
        /// </summary>
        public bool CheckAccomplished()
        {
            foreach (TaskDefinition taskDefinition in Definition.Tasks)
            {
                Task task;
                if (!Tasks.TryGetValue(taskDefinition.Code, out task) || !task.CheckAccomplished())
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsUpdated()
        {
            foreach (Task task in Tasks.Values)
            {
                if (task.IsUpdated())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the goal completed now, when it is not yet.
        /// </summary>
        public void Complete()
        {
            if (CompleteTime == null)
            {
                CompleteTime = DateTimeHelper.Current();
            }
        }
    }
}
