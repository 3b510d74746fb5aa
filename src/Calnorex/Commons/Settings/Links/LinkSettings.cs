#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Settings.Links
{
    /// <summary>
    /// The links between definitions (item settings, "linkable"): an item of one code refers to
    /// references under a link name ("producer", "leveler", "counter", ...). It answers both ways:
    /// the references of a code, and the codes that refer to a reference.
    /// </summary>
    public class LinkSettings : ISettings
    {
        private readonly Dictionary<string, Dictionary<int, List<string>>> references = new Dictionary<string, Dictionary<int, List<string>>>();
        private readonly Dictionary<string, Dictionary<string, List<int>>> referrers = new Dictionary<string, Dictionary<string, List<int>>>();

        public void AddLink(string linkName, int code, string reference)
        {
            Get(Get(references, linkName), code).Add(reference);
            Get(Get(referrers, linkName), reference).Add(code);
        }

        /// <summary>
        /// An empty list when the code has no link of that name.
        /// </summary>
        public IList<string> GetReferences(string linkName, int code)
        {
            return Find(references, linkName, code).ConvertAll(reference => reference);
        }

        /// <summary>
        /// An empty list when nothing refers to the reference under that name.
        /// </summary>
        public IList<int> GetReferrers(string linkName, string reference)
        {
            return Find(referrers, linkName, reference).ConvertAll(code => code);
        }

        private static V Get<K, V>(Dictionary<K, V> dictionary, K key) where V : new()
        {
            V value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = new V();
                dictionary[key] = value;
            }
            return value;
        }

        private static List<V> Find<K, V>(Dictionary<string, Dictionary<K, List<V>>> links, string linkName, K key)
        {
            Dictionary<K, List<V>> byKey;
            List<V> values;
            if (links.TryGetValue(linkName, out byKey) && byKey.TryGetValue(key, out values))
            {
                return values;
            }
            return new List<V>();
        }
    }
}
