namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a flag of the player is set, or not when Enabled is false (lock "flag").
    /// </summary>
    public class FlagUnlockCondition : IUnlockCondition
    {
        public FlagUnlockCondition(string flag, string type, bool enabled)
        {
            Flag = flag;
            Type = type;
            Enabled = enabled;
        }

        public string Name
        {
            get { return "flag"; }
        }

        public string Flag { get; private set; }

        public string Type { get; private set; }

        public bool Enabled { get; private set; }
    }
}
