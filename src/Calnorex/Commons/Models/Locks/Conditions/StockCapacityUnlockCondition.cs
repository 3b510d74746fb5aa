#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the storages have room for the given quantities by code (lock "hasCapacity").
    /// </summary>
    public class StockCapacityUnlockCondition : IUnlockCondition
    {
        public StockCapacityUnlockCondition(IDictionary<int, int> quantities)
        {
            Quantities = quantities;
        }

        public string Name
        {
            get { return "hasCapacity"; }
        }

        public IDictionary<int, int> Quantities { get; private set; }
    }
}
