namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the lock of LockId was opened early (lock "earlyUnlock").
    /// </summary>
    public class EarlyUnlockCondition : IUnlockCondition
    {
        public EarlyUnlockCondition(int lockId)
        {
            LockId = lockId;
        }

        public string Name
        {
            get { return "earlyUnlock"; }
        }

        public int LockId { get; private set; }
    }
}
