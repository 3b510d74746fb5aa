namespace Calnorex.Commons.Models.Stats.Definitions
{
    /// <summary>
    /// A stat that is only a number, starting at Initial.
    /// </summary>
    public class SimpleStatDefinition : IStatDefinition
    {
        public SimpleStatDefinition(IStatUnit unit, int initial)
        {
            Unit = unit;
            Initial = initial;
        }

        public IStatUnit Unit { get; private set; }

        public int Initial { get; private set; }
    }
}
