/*
 * A stock of stocked items keyed by integer code, reachable by lookup, enumeration or indexer.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Stocks
{
    public interface IStock
    {
        IEnumerable<IStockedItem> GetStockedItems();
        IStockedItem GetStockedItem(int code);
        void AddStockedItem(IStockedItem stockedItem);

        IStockedItem this[int code] { get; set; }
    }
}
