#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Depots
{
    /// <summary>
    /// At most MaxQuantity of the codes together in one depot (depot "restriction").
    /// </summary>
    public class DepotConstraint
    {
        public DepotConstraint(ICollection<int> codes, int maxQuantity)
        {
            Codes = codes;
            MaxQuantity = maxQuantity;
        }

        public ICollection<int> Codes { get; private set; }

        public int MaxQuantity { get; private set; }
    }
}
