/*
 * A quantity held under an item code, changed by Increase or Decrease.
 */
namespace Calnorex.Commons.Models.Stocks
{
    public interface IStockedItem
    {
        int Code { get; }
        int Quantity { get; }

        void Increase(int quantity);
        void Decrease(int quantity);
    }
}
