#region

using Calnorex.Commons.Models.Locks;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Base of what a cost or a reward is made of. Name tells the kind of value; the category
    /// comes from the settings.
    /// </summary>
    public abstract class TradeValue : ITradeValue
    {
        public abstract string Name { get; }

        public string Category { get; set; }

        public Lock Lock { get; protected set; }
    }
}
