namespace Calnorex.Commons.Models.Capabilities.Racks
{
    /// <summary>
    /// Rackable definition describes the capability of putting an
    /// item in to a rack.
    /// </summary>
    public interface IRackable : ICapability
    {
        /// <summary>
        /// Names the rack that the item belongs in.
        /// </summary>
        int RackId { get; }
    }
}
