namespace Calnorex.Commons.Models.Stocks
{
    /// <summary>
    /// Defines a strategy to manage the stock.
    /// </summary>
    public enum StockStrategy
    {
        /// <summary>
        /// To remove or add exactly the amount specified.
        /// </summary>
        Exact,

        /// <summary>
        /// To remove or add as much as possible (from 0 to specified amount).
        /// </summary>
        Saturation,

        /// <summary>
        /// To remove or add only if the amount is limited to zero or max stock allows.
        /// </summary>
        Overflow
    }
}
