using Calnorex.Commons.Models.Locks;

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Defines a value to be trade.
    /// </summary>
    public interface ITradeValue
    {
        /// <summary>
        /// Name and Category identify what is traded; Lock restricts when it may be used.
        /// </summary>
        string Name { get; }
        string Category { get; }
        Lock Lock { get; }
    }
}
