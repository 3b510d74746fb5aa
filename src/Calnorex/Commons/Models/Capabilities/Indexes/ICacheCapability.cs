/*
 * Capability that accepts values of type T to add and remove; T is contravariant.
 */
namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    public interface ICacheCapability<in T> : ICapability
    {
        void Add(T value);

        void Remove(T value);
    }
}
