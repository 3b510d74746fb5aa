/*
 * Reads the whole stock and single stocked items by code, with insert, update and bulk delete of
 * stocked items.
 */
#region

using Calnorex.Commons.Models.Stocks;

#endregion

namespace Calnorex.Commons.Daos.Stocks
{
    public interface IStockDao
    {
        IStock Get();

        IStockedItem GetStockedItem(int code);

        void Insert(IStockedItem stockedItem);

        void Update(IStockedItem stockedItem);

        void DeleteAll();
    }
}
