#region

using Calnorex.Commons.Models.Stats.Definitions;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// A stat that is only a number (gems, battles won, ...).
    /// </summary>
    public class SimpleStat : Stat
    {
        public SimpleStat(IStatDefinition definition, int value) : base(definition, value)
        {
        }
    }
}
