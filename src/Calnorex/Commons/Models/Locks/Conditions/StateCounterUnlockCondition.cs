#region

using System.Collections.Generic;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a state counter of the items ("level", ...) compares to Quantity by the operator
    /// (lock "stateCounter"); with a function, the quantity is the function's value.
    /// </summary>
    public class StateCounterUnlockCondition : ItemUnlockCondition
    {
        public StateCounterUnlockCondition(ItemScope scope, int gridCode, IList<int> itemCodes, ICollection<string> tags, Quantification quantification,
            string counter, int quantity, IFunction<double, double> function, IRelationalOperator<int> relationalOperator)
            : base(scope, gridCode, itemCodes, tags, quantification)
        {
            Counter = counter;
            Quantity = quantity;
            Function = function;
            Operator = relationalOperator;
        }

        public override string Name
        {
            get { return "stateCounter"; }
        }

        public string Counter { get; private set; }

        public int Quantity { get; private set; }

        public IFunction<double, double> Function { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }
    }
}
