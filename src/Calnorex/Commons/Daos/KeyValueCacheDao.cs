using System.Collections.Generic;

namespace Calnorex.Commons.Daos
{
    /// <summary>
    /// Values kept in memory by key; saving a key again replaces its value.
    /// </summary>
    public abstract class KeyValueCacheDao<K, V> : ICacheControl
    {
        protected Dictionary<K, V> dictionary = new Dictionary<K, V>();

        /// <summary>
        /// The dictionary itself, not a copy.
        /// </summary>
        public Dictionary<K, V> GetCache()
        {
            return dictionary;
        }

        /// <summary>
        /// The default of V for a key never saved.
        /// </summary>
        public V GetValue(K key)
        {
            V value;
            return dictionary.TryGetValue(key, out value) ? value : default(V);
        }

        public void Save(K key, V value)
        {
            dictionary[key] = value;
        }

        public void Delete(K key)
        {
            dictionary.Remove(key);
        }

        public void DeleteAll()
        {
            dictionary.Clear();
        }

        public virtual void ClearCache()
        {
            dictionary.Clear();
        }
    }
}
