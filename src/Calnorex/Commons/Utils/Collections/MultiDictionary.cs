using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Keeps a list of values per key, in the order they were added. Get gives the key's own
	/// list, so changes to it show in the dictionary; a key with no values gives null.
	/// </summary>
	public class MultiDictionary<K, V> : IMultiDictionary<K, V>
	{
		protected readonly IDictionary<K, List<V>> lists;

		public MultiDictionary() : this(new Dictionary<K, List<V>>())
		{
		}

		protected MultiDictionary(IDictionary<K, List<V>> lists)
		{
			this.lists = lists;
		}

		public int Count
		{
			get { return lists.Count; }
		}

		public int ListCount(K key)
		{
			List<V> list;
			return lists.TryGetValue(key, out list) ? list.Count : 0;
		}

		public int TotalCount
		{
			get
			{
				int total = 0;
				foreach (List<V> list in lists.Values)
				{
					total += list.Count;
				}
				return total;
			}
		}

		public IEnumerable<K> Keys
		{
			get { return lists.Keys; }
		}

		public IEnumerable<V> Values
		{
			get
			{
				foreach (List<V> list in lists.Values)
				{
					foreach (V value in list)
					{
						yield return value;
					}
				}
			}
		}

		public void Add(K key, V value)
		{
			GetOrCreate(key).Add(value);
		}

		public void AddRange(K key, IEnumerable<V> values)
		{
			GetOrCreate(key).AddRange(values);
		}

		/// <summary>
		/// Appends the values of fromKey to those of toKey; false when fromKey has none.
		/// </summary>
		public bool Move(K fromKey, K toKey)
		{
			List<V> list;
			if (!lists.TryGetValue(fromKey, out list))
			{
				return false;
			}
			lists.Remove(fromKey);
			GetOrCreate(toKey).AddRange(list);
			return true;
		}

		public bool Remove(K key)
		{
			return lists.Remove(key);
		}

		/// <summary>
		/// A key left with no values is removed.
		/// </summary>
		public bool Remove(K key, V value)
		{
			List<V> list;
			if (!lists.TryGetValue(key, out list) || !list.Remove(value))
			{
				return false;
			}
			if (list.Count == 0)
			{
				lists.Remove(key);
			}
			return true;
		}

		public bool RemoveAt(K key, int index)
		{
			List<V> list;
			if (!lists.TryGetValue(key, out list) || index < 0 || index >= list.Count)
			{
				return false;
			}
			list.RemoveAt(index);
			if (list.Count == 0)
			{
				lists.Remove(key);
			}
			return true;
		}

		public void Clear()
		{
			lists.Clear();
		}

		public bool ContainsKey(K key)
		{
			return lists.ContainsKey(key);
		}

		public IList<V> Get(K key)
		{
			List<V> list;
			return lists.TryGetValue(key, out list) ? list : null;
		}

		public IList<V> this[K key]
		{
			get { return Get(key); }
		}

		/// <summary>
		/// Takes the last value of the key; the default of V when it has none.
		/// </summary>
		public V Pop(K key)
		{
			return Take(key, false);
		}

		/// <summary>
		/// Takes the first value of the key; the default of V when it has none.
		/// </summary>
		public V Shift(K key)
		{
			return Take(key, true);
		}

		private V Take(K key, bool first)
		{
			List<V> list;
			if (!lists.TryGetValue(key, out list))
			{
				return default(V);
			}
			int index = first ? 0 : list.Count - 1;
			V value = list[index];
			RemoveAt(key, index);
			return value;
		}

		private List<V> GetOrCreate(K key)
		{
			List<V> list;
			if (!lists.TryGetValue(key, out list))
			{
				list = new List<V>();
				lists.Add(key, list);
			}
			return list;
		}
	}
}
