/*
 * Holds a function unlock condition as data: the quantity, function and operator are set once in
 * the constructor and only read afterwards. This class does not evaluate anything.
 */
#region

using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the function's value compares to Quantity by the operator (lock "function").
    /// </summary>
    public class FunctionUnlockCondition : IUnlockCondition
    {
        public FunctionUnlockCondition(int quantity, IFunction<double, double> function, IRelationalOperator<int> relationalOperator)
        {
            Quantity = quantity;
            Function = function;
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "function"; }
        }

        public int Quantity { get; private set; }

        public IFunction<double, double> Function { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }
    }
}
