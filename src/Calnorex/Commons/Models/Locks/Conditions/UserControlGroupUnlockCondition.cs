namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the player is in the given test group with the given value (lock "userGroup").
    /// </summary>
    public class UserControlGroupUnlockCondition : IUnlockCondition
    {
        public UserControlGroupUnlockCondition(string group, string value)
        {
            Group = group;
            Value = value;
        }

        public string Name
        {
            get { return "userGroup"; }
        }

        public string Group { get; private set; }

        public string Value { get; private set; }
    }
}
