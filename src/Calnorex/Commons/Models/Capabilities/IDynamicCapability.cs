namespace Calnorex.Commons.Models.Capabilities
{
    /// <summary>
    /// A capability that belongs to one item, not to its definition: the definition's factory
    /// (IDynamicCapabilityFactory) makes one for each item it creates, from the item's info.
    /// </summary>
    public interface IDynamicCapability
    {
    }
}
