using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Stocks;

namespace Calnorex.Commons.Events.Stocks
{
    /// <summary>
    /// Items of one code went into stock; sent for the code, counting Quantity.
    /// </summary>
    public class StockItemEventArgs : BasicEventArgs
    {
        public StockItemEventArgs(IStockedItem item, int quantity) : base(quantity)
        {
            Item = item;
            Quantity = quantity;
        }

        public override string Name
        {
            get { return "STOCK_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Code; }
        }

        public IStockedItem Item { get; private set; }

        public int Quantity { get; private set; }
    }

    /// <summary>
    /// Items of one code left the stock; sent for the code, counting Quantity.
    /// </summary>
    public class RemoveStockedItemEventArgs : BasicEventArgs
    {
        public RemoveStockedItemEventArgs(IStockedItem item, int quantity) : base(quantity)
        {
            Item = item;
            Quantity = quantity;
        }

        public override string Name
        {
            get { return "REMOVE_STOCKED_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Code; }
        }

        public IStockedItem Item { get; private set; }

        public int Quantity { get; private set; }
    }

    /// <summary>
    /// Something could not go into stock because the storage is full.
    /// </summary>
    public class FullStockEventArgs : BasicEventArgs
    {
        public FullStockEventArgs(ICanDoItResult canDoItResult, string storage)
        {
            CanDoItResult = canDoItResult;
            Storage = storage;
        }

        public override string Name
        {
            get { return "FULL_STOCK"; }
        }

        public ICanDoItResult CanDoItResult { get; private set; }

        public string Storage { get; private set; }
    }

    /// <summary>
    /// A storage that can still be upgraded is full; sent for the storage's name.
    /// </summary>
    public class FullStorageEventArgs : BasicEventArgs
    {
        public FullStorageEventArgs(string storage)
        {
            Storage = storage;
        }

        public override string Name
        {
            get { return "FULL_STORAGE"; }
        }

        public override object TargetId
        {
            get { return Storage; }
        }

        public string Storage { get; private set; }
    }

    /// <summary>
    /// A storage at its last level is full; sent for the storage's name.
    /// </summary>
    public class FullStorageFinalEventArgs : FullStorageEventArgs
    {
        public FullStorageFinalEventArgs(string storage) : base(storage)
        {
        }

        public override string Name
        {
            get { return "FULL_STORAGE_FINAL"; }
        }
    }
}
