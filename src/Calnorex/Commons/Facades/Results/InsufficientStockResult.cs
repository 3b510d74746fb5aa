#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Facades.Results
{
    /// <summary>
    /// It cannot be done because the stock is short: the stock costs, each with what is missing.
    /// </summary>
    public class InsufficientStockResult : ICanDoItResult
    {
        public InsufficientStockResult(List<CostStatus> stockCostsStatus)
        {
            StockCostsStatus = stockCostsStatus;
        }

        public bool Success
        {
            get { return false; }
        }

        public List<CostStatus> StockCostsStatus { get; private set; }
    }

    /// <summary>
    /// It cannot be done because the stock and the stats are short.
    /// </summary>
    public class InsufficientStockAndStatsResult : InsufficientStockResult
    {
        public InsufficientStockAndStatsResult(List<CostStatus> stockCostsStatus, List<CostStatus> statsCostsStatus) : base(stockCostsStatus)
        {
            StatsCostsStatus = statsCostsStatus;
        }

        public List<CostStatus> StatsCostsStatus { get; private set; }
    }

    /// <summary>
    /// It cannot be done because the stats (gems, ...) are short: the stat costs, each with what
    /// is missing.
    /// </summary>
    public class InsufficientStatsResult : ICanDoItResult
    {
        public InsufficientStatsResult(List<CostStatus> statsCostsStatus)
        {
            StatsCostsStatus = statsCostsStatus;
        }

        public bool Success
        {
            get { return false; }
        }

        public List<CostStatus> StatsCostsStatus { get; private set; }
    }

    /// <summary>
    /// It cannot be done because the storage it would go into is full.
    /// </summary>
    public class InsufficientStorageResult : ICanDoItResult
    {
        public InsufficientStorageResult(string storage)
        {
            Storage = storage;
        }

        public bool Success
        {
            get { return false; }
        }

        public string Storage { get; private set; }
    }

    /// <summary>
    /// It cannot be done because there is no room on the grid for it.
    /// </summary>
    public class InsufficientGridSpaceResult : ICanDoItResult
    {
        public bool Success
        {
            get { return false; }
        }
    }
}
