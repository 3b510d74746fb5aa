namespace Calnorex.Commons.Models.Capabilities.Stocks
{
    /// <summary>
    /// Capability of an object that can be kept in a named storage, using Weight units of its
    /// space.
    /// </summary>
    public interface IStockable : ICapability
    {
        /// <summary>
        /// The storage where this stockable may be placed.
        /// </summary>
        string Storage { get; }

        /// <summary>
        /// Tells how much space this capacity it uses on the storage.
        /// </summary>
        int Weight { get; }
    }
}
