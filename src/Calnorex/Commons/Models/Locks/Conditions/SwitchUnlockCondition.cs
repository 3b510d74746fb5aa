namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a switch is on, or off when Enabled is false (lock "switch").
    /// </summary>
    public class SwitchUnlockCondition : IUnlockCondition
    {
        public SwitchUnlockCondition(string switchName, bool enabled)
        {
            SwitchName = switchName;
            Enabled = enabled;
        }

        public string Name
        {
            get { return "switch"; }
        }

        public string SwitchName { get; private set; }

        public bool Enabled { get; private set; }
    }
}
