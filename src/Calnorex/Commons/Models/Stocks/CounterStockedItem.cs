namespace Calnorex.Commons.Models.Stocks
{
    /// <summary>
    /// A count of the items of one code in stock.
    /// </summary>
    public class CounterStockedItem : IStockedItem
    {
        public CounterStockedItem(int code, int quantity)
        {
            Code = code;
            Quantity = quantity;
        }

        public int Code { get; private set; }

        public int Quantity { get; private set; }

        public void Increase(int quantity)
        {
            Quantity += quantity;
        }

        public void Decrease(int quantity)
        {
            Quantity -= quantity;
        }
    }
}
