/*
 * Internal named purchase option bundling a lock with two trade values, one given as reward and
 * one taken as cost.
 */
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.Commerce
{
    #region Interface definition

    internal interface IBuyMethod
    {
        string Name { get; }
        Lock Lock { get; }
        ITradeValue Reward { get; }
        ITradeValue Cost { get; }
    }

    #endregion
}
