#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    /// <summary>
    /// An index of values by the keys each value gives (GetKeys), kept up to date by Add and
    /// Remove. Get answers the values of a key in the order they were added; an empty list for a
    /// key no value gives.
    /// </summary>
    public abstract class Indexable<K, V> : IIndexable<K, V>
    {
        private readonly Dictionary<K, List<V>> index = new Dictionary<K, List<V>>();

        public abstract string Name { get; }

        protected abstract IEnumerable<K> GetKeys(V value);

        public IList<V> Get(K key)
        {
            List<V> values;
            return key != null && index.TryGetValue(key, out values) ? new List<V>(values) : new List<V>();
        }

        public void Add(V value)
        {
            foreach (K key in GetKeys(value))
            {
                List<V> values;
                if (!index.TryGetValue(key, out values))
                {
                    values = new List<V>();
                    index[key] = values;
                }
                if (!values.Contains(value))
                {
                    values.Add(value);
                }
            }
        }

        public void Remove(V value)
        {
            foreach (List<V> values in index.Values)
            {
                values.Remove(value);
            }
        }
    }
}
