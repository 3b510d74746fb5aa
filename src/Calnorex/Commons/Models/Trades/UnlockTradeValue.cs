namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Opens the lock of LockId early.
    /// </summary>
    public class UnlockTradeValue : TradeValue
    {
        public UnlockTradeValue(int lockId)
        {
            LockId = lockId;
        }

        public override string Name
        {
            get { return "unlock"; }
        }

        public int LockId { get; private set; }
    }
}
