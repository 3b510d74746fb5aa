#region

using Calnorex.Commons.Models.Counters.Definitions;

#endregion

namespace Calnorex.Commons.Models.Counters
{
    /// <summary>
    /// The value of one of the player's counters.
    /// </summary>
    public class Counter
    {
        public Counter(CounterDefinition definition, int value)
        {
            Definition = definition;
            Value = value;
        }

        public CounterDefinition Definition { get; private set; }

        public int Value { get; set; }
    }
}
