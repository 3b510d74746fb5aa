/*
 * Keeps one Stock object in memory behind the stock DAO and cache interfaces. Inserts and updates
 * both go through AddStockedItem. Deleting or clearing the cache swaps in a new empty Stock.
 */
using Calnorex.Commons.Models.Stocks;

namespace Calnorex.Commons.Daos.Stocks
{
    /// <summary>
    /// The player's stock, kept in memory.
    /// </summary>
    public class CacheStockDao : IStockDao, ICacheControl
    {
        private Stock stock = new Stock();

        public IStock Get()
        {
            // Returns the live instance, not a copy. A caller that holds it across a DeleteAll
            // keeps the old stock and no longer sees new changes.
            return stock;
        }

        public IStockedItem GetStockedItem(int code)
        {
            return stock.GetStockedItem(code);
        }

        public void Insert(IStockedItem stockedItem)
        {
            stock.AddStockedItem(stockedItem);
        }

        public void Update(IStockedItem stockedItem)
        {
            stock.AddStockedItem(stockedItem);
        }

        public void DeleteAll()
        {
            stock = new Stock();
        }

        public void ClearCache()
        {
            DeleteAll();
        }
    }
}
