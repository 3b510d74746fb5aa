using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Events.Definitions;

namespace Calnorex.Commons.Models.Goals.Definitions
{
    /// <summary>
    /// A task of a goal: done when the events named Action, that meet every rule, add up to
    /// Amount. Each event adds its count of CountName, or its Count when no name is given. A
    /// Retroactive task starts with what the player did before the goal opened; a Buyable one
    /// can be bought done.
    /// </summary>
    public class TaskDefinition
    {
        public TaskDefinition(int code, string name, string action, string countName, bool retroactive, int amount, Buyable buyable, IList<EventRuleDefinition> rules)
        {
            Code = code;
            Name = name;
            Action = action;
            CountName = countName;
            Retroactive = retroactive;
            Amount = amount;
            Buyable = buyable;
            Rules = rules ?? new List<EventRuleDefinition>();
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        public string Action { get; private set; }

        public string CountName { get; private set; }

        public bool Retroactive { get; private set; }

        public int Amount { get; private set; }

        /// <summary>
        /// Null when the task cannot be bought.
        /// </summary>
        public Buyable Buyable { get; private set; }

        public IList<EventRuleDefinition> Rules { get; private set; }
    }
}
