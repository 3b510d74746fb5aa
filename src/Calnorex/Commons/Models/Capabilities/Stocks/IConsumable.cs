using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.Capabilities.Stocks
{
    /// <summary>
    /// Capability of an object that grants a reward when consumed.
    /// </summary>
    public interface IConsumable : ICapability
    {
        /// <summary>
        /// Provides the reward when consuming this object..
        /// </summary>
        ITradeValue Reward { get; }
    }
}
