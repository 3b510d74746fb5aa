#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Conditions grouped under one operator (lock "nested"): "and" is met when all are met,
    /// "or" when any is.
    /// </summary>
    public class NestedUnlockCondition : IUnlockCondition
    {
        public const string Or = "or";

        public NestedUnlockCondition(string operatorId, IEnumerable<IUnlockCondition> conditions)
        {
            OperatorId = string.IsNullOrEmpty(operatorId) ? "and" : operatorId.ToLowerInvariant();
            Conditions = new List<IUnlockCondition>(conditions);
        }

        public string Name
        {
            get { return "nested"; }
        }

        public string OperatorId { get; private set; }

        public IList<IUnlockCondition> Conditions { get; private set; }
    }
}
