#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Actions.Definitions;

#endregion

namespace Calnorex.Commons.Models.Events.Definitions
{
    /// <summary>
    /// An event of the event settings: the game event it follows (Source), the rules its values
    /// must meet (each a key, an operator and the values it is compared with), and the actions
    /// done when it happens.
    /// </summary>
    public class EventDefinition
    {
        public EventDefinition(string name, string source, IList<EventRuleDefinition> rules, IList<ActionDefinition> actions)
        {
            Name = name;
            Source = source;
            Rules = rules ?? new List<EventRuleDefinition>();
            Actions = actions ?? new List<ActionDefinition>();
        }

        public string Name { get; private set; }

        public string Source { get; private set; }

        public IList<EventRuleDefinition> Rules { get; private set; }

        public IList<ActionDefinition> Actions { get; private set; }
    }

    /// <summary>
    /// A rule on a value of an event: its key, the operator, and the values it is compared with.
    /// </summary>
    public class EventRuleDefinition
    {
        public EventRuleDefinition(string key, string operatorName, IList<string> values)
        {
            Key = key;
            Operator = operatorName;
            Values = values;
        }

        public string Key { get; private set; }

        public string Operator { get; private set; }

        public IList<string> Values { get; private set; }
    }
}
