using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Each key is the start of a range that runs up to the next key; Get(key) gives the value of
	/// the range that holds key. Example: starts 0, 70 and 95 with A, B and C give B for 80 and C
	/// for 120. A key below the first start gives the default of V.
	/// </summary>
	public class RangeDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
	{
		private readonly List<K> starts = new List<K>();
		private readonly List<V> values = new List<V>();
		private readonly IComparer<K> comparer = Comparer<K>.Default;
		private readonly bool sorted;

		public RangeDictionary() : this(false)
		{
		}

		/// <summary>
		/// With sorted, ranges may be added in any order and are kept ordered by their start;
		/// without, they must be added in ascending order.
		/// </summary>
		public RangeDictionary(bool sorted)
		{
			this.sorted = sorted;
		}

		public int Count
		{
			get { return starts.Count; }
		}

		public IEnumerable<V> Values
		{
			get { return values; }
		}

		/// <summary>
		/// The value of the range at index, counting from the lowest start.
		/// </summary>
		public V this[int index]
		{
			get { return values[index]; }
		}

		/// <summary>
		/// The start of the range at index, counting from the lowest start.
		/// </summary>
		public K GetKey(int index)
		{
			return starts[index];
		}

		public void Add(K start, V value)
		{
			int index = starts.Count;
			if (sorted)
			{
				index = starts.BinarySearch(start, comparer);
				index = index < 0 ? ~index : index + 1;
			}
			starts.Insert(index, start);
			values.Insert(index, value);
		}

		/// <summary>
		/// Index of the range that holds key; -1 below the first start.
		/// </summary>
		public int GetIndex(K key)
		{
			int index = starts.BinarySearch(key, comparer);
			if (index < 0)
			{
				return ~index - 1;
			}
			// Several ranges may start at the same key: the last of them holds it.
			while (index + 1 < starts.Count && comparer.Compare(starts[index + 1], key) == 0)
			{
				index++;
			}
			return index;
		}

		public V Get(K key)
		{
			int index = GetIndex(key);
			return index < 0 ? default(V) : values[index];
		}

		public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
		{
			for (int i = 0; i < starts.Count; i++)
			{
				yield return new KeyValuePair<K, V>(starts[i], values[i]);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
