#region

using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

#endregion

using DObject = System.Object;

namespace Calnorex.Commons.Models.Capabilities.Depots
{
    /// <summary>
    /// This capability is implemented by a definition that has
    /// capacity forming with that a depot.
    /// </summary>
    /// <remarks>
    /// A depot can contain some items up to a specific capacity,
    /// for example: backpacks, dump trucks, component nods and
    /// warehouses belong to this category.
    /// </remarks>
    public interface IDepot : ICapability, IDynamicCapability, ITransferable
    {
        /// <summary>
        /// Definition supplies the capacity and allowed items that this instance's content has to
        /// respect.
        /// </summary>
        IDepotDefinition Definition { get; }

        /// <summary>
        /// Content is keyed by int item codes, the same codes taken by the per-code capacity
        /// methods.
        /// </summary>
        Bag<int> Content { get; }

        /// <summary>
        /// The parameterless counters cover the whole depot. The int overloads give the same
        /// figures for a single item code.
        /// </summary>
        int FreeCapacity { get; }

        int UsedCapacity { get; }

        int TotalCapacity { get; }

        int GetFreeCapacity(int code);

        int GetUsedCapacity(int code);

        int GetTotalCapacity(int code);

        /// <summary>
        /// Capacity can be added to one instance, so TotalCapacity is not necessarily equal to
        /// Definition.Capacity.
        /// </summary>
        void AddCapacity(int capacity);
    }

    /// <summary>
    /// Through IDynamicCapabilityFactory this definition creates depot instances. Per-instance
    /// state belongs to IDepot.
    /// </summary>
    public interface IDepotDefinition : ICapability, IDynamicCapabilityFactory
    {
        /// <summary>
        /// Total depot capacity.
        /// </summary>
        int Capacity { get; }

        /// <summary>
        /// Returns true in case the depot allows the specified item.
        /// </summary>
        /// <param name="code">item code</param>
        /// <returns>true if item is allowed</returns>
        bool IsItemAllowed(int code);

        /// <summary>
        /// Marks whether or not the depot items must be transferred
        /// when depot instance is transfered.
        /// </summary>
        bool MustTransfer { get; }

        /// <summary>
        /// Constraints are listed separately from the IsItemAllowed check.
        /// </summary>
        IList<DepotConstraint> Constraints { get; }
    }
}
