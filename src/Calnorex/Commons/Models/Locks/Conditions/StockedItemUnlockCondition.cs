#region

using System.Collections.Generic;
using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the stocked quantity of some codes compares to Quantity by the operator (lock
    /// "stockedItem").
    /// </summary>
    public class StockedItemUnlockCondition : IUnlockCondition
    {
        public StockedItemUnlockCondition(IList<int> codes, int quantity, IRelationalOperator<int> relationalOperator)
        {
            Codes = codes;
            Quantity = quantity;
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "stockedItem"; }
        }

        public IList<int> Codes { get; private set; }

        public int Quantity { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }
    }
}
