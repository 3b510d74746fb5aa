/*
 * Keeps the stocked items in a dictionary keyed by item code, so each code holds at most one
 * entry, and adding an item replaces any earlier entry for its code.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Stocks
{
    /// <summary>
    /// The player's stock, by item code.
    /// </summary>
    public class Stock : IStock
    {
        private readonly Dictionary<int, IStockedItem> items = new Dictionary<int, IStockedItem>();

        public IEnumerable<IStockedItem> GetStockedItems()
        {
            // A live view of the dictionary's values, in no set order.
            return items.Values;
        }

        /// <summary>
        /// Null for a code not in stock.
        /// </summary>
        public IStockedItem GetStockedItem(int code)
        {
            IStockedItem item;
            return items.TryGetValue(code, out item) ? item : null;
        }

        public void AddStockedItem(IStockedItem stockedItem)
        {
            items[stockedItem.Code] = stockedItem;
        }

        public IStockedItem this[int code]
        {
            get { return GetStockedItem(code); }
            // The setter keys by the given code, not by value.Code, so the two can differ.
            set { items[code] = value; }
        }
    }
}
