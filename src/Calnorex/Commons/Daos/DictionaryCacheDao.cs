/*
 * Base for in-memory caches backed by a dictionary. Subclasses supply GetKey to derive each
 * value's key, and every write goes through it, so a value whose key already exists replaces the
 * old entry.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Calnorex.Commons.Daos
{
    public abstract class DictionaryCacheDao<K, V> : ICacheControl
    {
        protected abstract K GetKey(V value);

        #region Commands
        protected Dictionary<K, V> dictionary = new Dictionary<K, V>();
        #endregion

        protected DictionaryCacheDao() {
        }

        #region Queries
        public virtual V Get(K key) {
            V value;
            // A missing key yields default(V), which is null for reference types, rather than
            // throwing.
            return dictionary.TryGetValue(key, out value) ? value : default(V);
        }

        public virtual IEnumerable<V> GetAll() {
            return dictionary.Values;
        }
        #endregion

        #region QueriesViolations
        public Dictionary<K, V> GetCache() {
            // Returns the live dictionary, not a copy, so changes made by callers alter the cache
            // directly.
            return dictionary;
        }
        #endregion

        #region Commands
        public virtual void Insert(V value) {
            var key = GetKey(value);
            dictionary[key] = value;
        }

        /// <summary>
        /// Later items overwrite earlier ones that have the same key.
        /// </summary>
        public virtual void InsertAll(IEnumerable<V> list) {
            foreach (var value in list) {
                Insert(value);
            }
        }

        public virtual void Update(V value) {
            dictionary[GetKey(value)] = value;
        }

        public virtual void Delete(K key) {
            dictionary.Remove(key);
        }

        public virtual void DeleteAll() {
            dictionary.Clear();
        }
        
        public virtual void ClearCache() {
            dictionary.Clear();
        }
        #endregion
    }
}
