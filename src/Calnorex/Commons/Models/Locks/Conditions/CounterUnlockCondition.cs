/*
 * Holds a counter unlock condition as data: the counter codes, the operator, and either a fixed
 * quantity or a function. This class does not evaluate it.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the counters of some codes compare to Quantity (or the function's value) by the
    /// operator (lock "counter").
    /// </summary>
    public class CounterUnlockCondition : IUnlockCondition
    {
        public CounterUnlockCondition(IList<int> codes, int quantity, IRelationalOperator<int> relationalOperator)
        {
            Codes = codes;
            Quantity = quantity;
            Operator = relationalOperator;
        }

        /// <summary>
        /// The function form sets Quantity to 0, and the fixed form leaves Function null. A reader
        /// tells the two forms apart by whether Function is null.
        /// </summary>
        public CounterUnlockCondition(IList<int> codes, IFunction<double, double> function, IRelationalOperator<int> relationalOperator)
            : this(codes, 0, relationalOperator)
        {
            Function = function;
        }

        public string Name
        {
            get { return "counter"; }
        }

        public IList<int> Codes { get; private set; }

        public int Quantity { get; private set; }

        public IFunction<double, double> Function { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }
    }
}
