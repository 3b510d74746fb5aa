/*
 * Cache capability that also returns the list of values stored under a key.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    public interface IIndexable<K, V> : ICapability, ICacheCapability<V>
    {
        IList<V> Get(K key);
    }
}
