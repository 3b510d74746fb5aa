#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Depots
{
    /// <summary>
    /// What one depot item holds: its content ("content" in the item's info, quantities by code)
    /// and the capacity added to its definition's.
    /// </summary>
    public class Depot : IDepot
    {
        public const string ContentKey = "content";
        public const string ExtraCapacityKey = "extraCapacity";

        private int extraCapacity;

        public Depot(IDepotDefinition definition, Dictionary<string, object> info)
        {
            Definition = definition;
            Content = new Bag<int>();
            object value;
            if (info != null && info.TryGetValue(ContentKey, out value) && value is IDictionary<string, object>)
            {
                foreach (KeyValuePair<string, object> entry in (IDictionary<string, object>)value)
                {
                    Content.Add(int.Parse(entry.Key), Convert.ToInt32(entry.Value));
                }
            }
            if (info != null && info.TryGetValue(ExtraCapacityKey, out value) && value != null)
            {
                extraCapacity = Convert.ToInt32(value);
            }
        }

        public string Name
        {
            get { return "depot"; }
        }

        public IDepotDefinition Definition { get; private set; }

        public Bag<int> Content { get; private set; }

        public int TotalCapacity
        {
            get { return Definition.Capacity + extraCapacity; }
        }

        public int UsedCapacity
        {
            get { return Content.TotalCount; }
        }

        public int FreeCapacity
        {
            get { return Math.Max(0, TotalCapacity - UsedCapacity); }
        }

        /// <summary>
        /// The room for one code: the free capacity, less what its restrictions leave.
        /// </summary>
        public int GetFreeCapacity(int code)
        {
            return Math.Max(0, GetTotalCapacity(code) - GetUsedCapacity(code));
        }

        /// <summary>
        /// What of the code and the codes restricted with it is held.
        /// </summary>
        public int GetUsedCapacity(int code)
        {
            DepotConstraint constraint = GetConstraint(code);
            if (constraint == null)
            {
                return UsedCapacity;
            }
            int used = 0;
            foreach (int restricted in constraint.Codes)
            {
                used += Content.GetQuantity(restricted);
            }
            return used;
        }

        public int GetTotalCapacity(int code)
        {
            if (!Definition.IsItemAllowed(code))
            {
                return 0;
            }
            DepotConstraint constraint = GetConstraint(code);
            return constraint == null ? TotalCapacity : Math.Min(TotalCapacity, constraint.MaxQuantity);
        }

        public void AddCapacity(int capacity)
        {
            extraCapacity += capacity;
        }

        /// <summary>
        /// A depot that must hand on its content gives it to the depot of the item it becomes.
        /// </summary>
        public void TransferTo(ICapable capable)
        {
            IDepot other = capable.GetCapability<IDepot>();
            if (other != null && Definition.MustTransfer)
            {
                foreach (int code in Content.Keys)
                {
                    other.Content.Add(code, Content.GetQuantity(code));
                }
            }
        }

        private DepotConstraint GetConstraint(int code)
        {
            foreach (DepotConstraint constraint in Definition.Constraints)
            {
                if (constraint.Codes.Contains(code))
                {
                    return constraint;
                }
            }
            return null;
        }
    }
}
