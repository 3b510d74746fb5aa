#region

using System.Collections.Generic;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the number of items of some codes or tags placed on a grid compares to Quantity by
    /// the operator (lock "placedItem"); with a function, the quantity is the function's value.
    /// </summary>
    public class PlacedItemUnlockCondition : IUnlockCondition
    {
        public PlacedItemUnlockCondition(IList<int> codes, ICollection<string> tags, int quantity, int gridCode, IRelationalOperator<int> relationalOperator, IFunction<double, double> function)
        {
            Codes = codes;
            Tags = tags;
            Quantity = quantity;
            GridCode = gridCode;
            Operator = relationalOperator;
            Function = function;
        }

        public string Name
        {
            get { return "placedItem"; }
        }

        public IList<int> Codes { get; private set; }

        public ICollection<string> Tags { get; private set; }

        public int Quantity { get; private set; }

        public int GridCode { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }

        public IFunction<double, double> Function { get; private set; }
    }
}
