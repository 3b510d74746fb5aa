/*
 * Commerce capabilities: buyable things expose named buy methods, and sellable ones expose a
 * reward and a cost as trade values.
 */
#region

using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Commerce
{
    public interface IBuyable : ICapability
    {
        bool HasBuyMethod(string name);

        BuyMethod GetBuyMethod(string name);
    }

    /// <summary>
    /// Describes definitions that can be sold.
    /// </summary>
    public interface ISellable : ICapability
    {
        ITradeValue Reward { get; }

        ITradeValue Cost { get; }
    }
}
