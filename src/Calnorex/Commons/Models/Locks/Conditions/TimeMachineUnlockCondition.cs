namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a time machine is awake, or asleep (lock "timeMachineState").
    /// </summary>
    public class TimeMachineUnlockCondition : IUnlockCondition
    {
        public TimeMachineUnlockCondition(int code, bool isAwake)
        {
            Code = code;
            IsAwake = isAwake;
        }

        public string Name
        {
            get { return "timeMachineState"; }
        }

        public int Code { get; private set; }

        public bool IsAwake { get; private set; }
    }
}
