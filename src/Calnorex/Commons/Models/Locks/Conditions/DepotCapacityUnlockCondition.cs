#region

using System.Collections.Generic;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when a capacity ("free", "used" or "total") of the target depots, for one content
    /// code or for all, compares to Quantity by the operator (lock "depotCapacity").
    /// </summary>
    public class DepotCapacityUnlockCondition : ItemUnlockCondition
    {
        public DepotCapacityUnlockCondition(ItemScope scope, int gridCode, IList<int> itemCodes, ICollection<string> tags, Quantification quantification,
            string capacityType, int? contentCode, int quantity, IRelationalOperator<int> relationalOperator)
            : base(scope, gridCode, itemCodes, tags, quantification)
        {
            CapacityType = capacityType;
            ContentCode = contentCode;
            Quantity = quantity;
            Operator = relationalOperator;
        }

        public override string Name
        {
            get { return "depotCapacity"; }
        }

        public string CapacityType { get; private set; }

        public int? ContentCode { get; private set; }

        public int Quantity { get; private set; }

        public IRelationalOperator<int> Operator { get; private set; }

        public IFunction<double, double> Function { get; set; }
    }
}
