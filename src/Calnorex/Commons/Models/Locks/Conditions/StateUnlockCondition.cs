#region

using System.Collections.Generic;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the state id of the items compares to StateId by the operator (lock "state").
    /// </summary>
    public class StateUnlockCondition : ItemUnlockCondition
    {
        public StateUnlockCondition(ItemScope scope, int gridCode, IList<int> itemCodes, ICollection<string> tags, Quantification quantification,
            int stateId, IRelationalOperator<int> relationalOperator)
            : base(scope, gridCode, itemCodes, tags, quantification)
        {
            StateId = stateId;
            Operator = relationalOperator;
        }

        public override string Name
        {
            get { return "state"; }
        }

        public int StateId { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }
    }
}
