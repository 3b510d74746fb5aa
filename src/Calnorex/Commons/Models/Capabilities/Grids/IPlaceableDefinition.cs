#region

using Calnorex.Commons.Models.Grids;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Grids
{
    /// <summary>
    /// Describes definitions that can be placed into a IGrid.
    /// </summary>
    public interface IPlaceableDefinition : ICapability, IDynamicCapabilityFactory
    {
        /// <summary>
        /// Returns the CollisionMap from this definition.
        /// </summary>
        CollisionMap CollisionMap { get; }

        /// <summary>
        /// Indicates if the placed object can be moved.
        /// </summary>
        bool Moveable { get; }

        /// <summary>
        /// Indicates if the object can be rotated.
        /// </summary>
        bool Rotatable { get; }

        /// <summary>
        /// Indicates if the object can be placed multiple times.
        /// </summary>
        bool Multiplace { get; }

        /// <summary>
        /// Return the Definition width.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Return the Definition length.
        /// </summary>
        int Length { get; }
    }
}
