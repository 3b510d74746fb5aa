namespace Calnorex.Commons.Models.Stats.Definitions
{
    /// <summary>
    /// A stat that grows by one every IncrementLapse seconds.
    /// </summary>
    public class TimeBasedStatDefinition : IStatDefinition
    {
        public TimeBasedStatDefinition(IStatUnit unit, int incrementLapse)
        {
            Unit = unit;
            IncrementLapse = incrementLapse;
        }

        public IStatUnit Unit { get; private set; }

        public int IncrementLapse { get; private set; }
    }
}
