#region

using System.Collections.Generic;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the number of rack items of some codes or a tag compares to Quantity by the
    /// operator (lock "rackedItem").
    /// </summary>
    public class RackedItemUnlockCondition : IUnlockCondition
    {
        public RackedItemUnlockCondition(IList<int> codes, string tag, int quantity, IRelationalOperator<int> relationalOperator, IFunction<double, double> function)
        {
            Codes = codes;
            Tag = tag;
            Quantity = quantity;
            Operator = relationalOperator;
            Function = function;
        }

        public string Name
        {
            get { return "rackedItem"; }
        }

        public IList<int> Codes { get; private set; }

        public string Tag { get; private set; }

        public int Quantity { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }

        public IFunction<double, double> Function { get; private set; }
    }
}
