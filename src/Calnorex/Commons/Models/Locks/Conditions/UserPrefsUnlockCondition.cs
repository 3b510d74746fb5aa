#region

using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a preference of the player compares to Value by the operator (lock "userPrefs").
    /// </summary>
    public class UserPrefsUnlockCondition : IUnlockCondition
    {
        public UserPrefsUnlockCondition(string key, string value, IRelationalOperator<string> relationalOperator)
        {
            Key = key;
            Value = value;
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "userPrefs"; }
        }

        public string Key { get; private set; }

        public string Value { get; private set; }

        public IRelationalOperator<string> Operator { get; private set; }
    }
}
