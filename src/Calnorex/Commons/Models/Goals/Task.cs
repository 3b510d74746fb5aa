using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Calnorex.Commons.Events;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Models.Goals
{
    using Calnorex.Commons.Models.Goals.Definitions;

    /// <summary>
    /// A task of a goal of the player: how far it got (CurrentValue) and when it was done.
    /// </summary>
    public class Task : IMission
    {
        private TaskDefinition definition;
        private bool updated;

        public Task(int code, DateTime? completeTime, int currentValue)
        {
            Code = code;
            CompleteTime = completeTime;
            CurrentValue = currentValue;
        }

        public int Code { get; private set; }

        /// <summary>
        /// Null while the task is not done.
        /// </summary>
        public DateTime? CompleteTime { get; private set; }

        public int CurrentValue { get; private set; }

        public TaskDefinition Definition
        {
            get
            {
                if (definition == null)
                {
                    definition = SettingsModel.Instance.GetSettings<GoalSettings>().GetTaskDefinition(Code);
                }
                return definition;
            }
        }

        /// <summary>
        /// Counts the event when it is the task's action and meets every rule of the task; the
        /// task is done once the count reaches the amount.
        /// </summary>
        public bool NotifyEvent(BasicEventArgs args)
        {
            updated = false;
            if (CompleteTime != null || args.Name != Definition.Action)
            {
                return false;
            }
            foreach (EventRuleDefinition rule in Definition.Rules)
            {
                if (!IsRuleMet(rule, args))
                {
                    return false;
                }
            }
            int count = args.Count;
            if (!string.IsNullOrEmpty(Definition.CountName))
            {
                args.Counts.TryGetValue(Definition.CountName, out count);
            }
            if (count <= 0)
            {
                return false;
            }
            Advance(count);
            return true;
        }

        /// <summary>
        /// Adds to the task's count, up to its amount, and completes it when the amount is reached.
        /// </summary>
        public void Advance(int count)
        {
            CurrentValue = Math.Min(CurrentValue + count, Definition.Amount);
            if (CurrentValue >= Definition.Amount)
            {
                Complete();
            }
            updated = true;
        }

        /// <summary>
        /// Completes the task whatever its count, as when it is bought.
        /// </summary>
        public void Complete()
        {
            CurrentValue = Math.Max(CurrentValue, Definition.Amount);
            if (CompleteTime == null)
            {
                CompleteTime = DateTimeHelper.Current();
            }
            updated = true;
        }

        public bool CheckAccomplished()
        {
            return CompleteTime != null || CurrentValue >= Definition.Amount;
        }

        /// <summary>
        /// Whether the last event notified changed the task.
        /// </summary>
        public bool IsUpdated()
        {
            return updated;
        }

        /// <summary>
        /// The rule's key names one of the event's counts or one of its properties (in any case).
        /// "ne" is met when the value equals none of the rule's values; any other operator when
        /// the value compares so with one of them, as numbers when both are.
        /// </summary>
        private static bool IsRuleMet(EventRuleDefinition rule, BasicEventArgs args)
        {
            object value = GetValue(args, rule.Key);
            if (value == null)
            {
                return false;
            }
            OperatorType type = string.IsNullOrEmpty(rule.Operator) ? OperatorType.Eq : OperatorType.GetByName(rule.Operator.ToLowerInvariant());
            if (type == OperatorType.Ne)
            {
                return !Compare(OperatorType.Eq, value, rule.Values);
            }
            return Compare(type ?? OperatorType.Eq, value, rule.Values);
        }

        private static bool Compare(OperatorType type, object value, IList<string> values)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            double number;
            bool numeric = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            foreach (string other in values)
            {
                double otherNumber;
                bool met = numeric && double.TryParse(other, NumberStyles.Float, CultureInfo.InvariantCulture, out otherNumber)
                    ? new RelationalOperator<double>(type).Operate(number, otherNumber)
                    : new RelationalOperator<string>(type).Operate(text, other);
                if (met)
                {
                    return true;
                }
            }
            return false;
        }

        private static object GetValue(BasicEventArgs args, string key)
        {
            int count;
            if (args.Counts.TryGetValue(key, out count))
            {
                return count;
            }
            PropertyInfo property = args.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return property != null ? property.GetValue(args, null) : null;
        }
    }
}
