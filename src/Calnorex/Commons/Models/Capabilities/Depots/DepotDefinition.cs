#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Depots
{
    /// <summary>
    /// Item settings "depot": how much an item holds, of which codes (any when none are named),
    /// under which restrictions, and whether its content goes along when it becomes another item.
    /// </summary>
    public class DepotDefinition : IDepotDefinition
    {
        private readonly ICollection<int> allowedCodes;

        public DepotDefinition(int capacity, ICollection<int> allowedCodes, bool mustTransfer, IList<DepotConstraint> constraints)
        {
            Capacity = capacity;
            this.allowedCodes = allowedCodes;
            MustTransfer = mustTransfer;
            Constraints = constraints ?? new List<DepotConstraint>();
        }

        public string Name
        {
            get { return "depot"; }
        }

        public int Capacity { get; private set; }

        public bool MustTransfer { get; private set; }

        public IList<DepotConstraint> Constraints { get; private set; }

        public bool IsItemAllowed(int code)
        {
            return allowedCodes == null || allowedCodes.Count == 0 || allowedCodes.Contains(code);
        }

        public IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position,
            Dictionary<string, object> info, params object[] extraInfo)
        {
            return new Depot(this, info);
        }
    }
}
