using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// A dictionary that keeps its keys in the order they were first added. Setting a key that is
	/// already there replaces its value in place; Get of a key that is not there gives the default.
	/// </summary>
	public class LinkedDictionary<K, V>
	{
		private readonly Dictionary<K, V> values = new Dictionary<K, V>();
		private readonly List<K> keys = new List<K>();

		public int Count
		{
			get { return keys.Count; }
		}

		/// <summary>
		/// The keys in the order they were first added, as a copy.
		/// </summary>
		public IList<K> Keys
		{
			get { return new List<K>(keys); }
		}

		/// <summary>
		/// The values in the order of their keys, as a copy.
		/// </summary>
		public IList<V> Values
		{
			get { return keys.ConvertAll(key => values[key]); }
		}

		public V this[K key]
		{
			get { return values[key]; }
			set
			{
				if (!values.ContainsKey(key))
				{
					keys.Add(key);
				}
				values[key] = value;
			}
		}

		public V Get(K key)
		{
			V value;
			values.TryGetValue(key, out value);
			return value;
		}
	}
}
