#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Counters.Definitions
{
    /// <summary>
    /// A counter of the player (counter settings): its code and name, the value it starts with,
    /// the counter whose value limits it, and the operations ("inc", "dec", "set") that may be
    /// asked from outside the game's own rules.
    /// </summary>
    public class CounterDefinition
    {
        public CounterDefinition(int code, string name, int initialValue, int? maxLimitCounter, ICollection<string> externalOperations)
        {
            Code = code;
            Name = name;
            InitialValue = initialValue;
            MaxLimitCounter = maxLimitCounter;
            ExternalOperations = externalOperations ?? new HashSet<string>();
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        public int InitialValue { get; private set; }

        public int? MaxLimitCounter { get; private set; }

        public ICollection<string> ExternalOperations { get; private set; }
    }
}
