/*
 * Unlock condition named "freeDepot" that pairs an integer quantity with a relational operator
 * over integers; it only stores them and compares nothing itself.
 */
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Models.Locks.Conditions
{
    public class FreeDepotUnlockCondition : IUnlockCondition
    {
        public FreeDepotUnlockCondition(int quantity, IRelationalOperator<int> relationalOperator)
        {
            Quantity = quantity;
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "freeDepot"; }
        }

        public int Quantity { get; protected set; }
        public IRelationalOperator<int> Operator { get; protected set; }
    }
}
