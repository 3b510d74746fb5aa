using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Each key holds an ordered list of values.
	/// </summary>
	public interface IMultiDictionary<K, V>
	{
		/// <summary>
		/// Return the number of keys
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Return number of values for Key
		/// </summary>
		int ListCount (K key);

		/// <summary>
		/// Getting the total number of items in MultiDictionary.
		/// 
		/// MultiDictionary has respect to the number of items in each list.
		/// 
		/// For example: For a MultiDictionary like
		/// 
		/// KEY		LIST
		/// A			[1, 2, 3]
		/// B			[1, 2, 3]
		/// C			[1, 2]
		/// 
		/// The Count will be '3' once have 3 keys, but the TotalCount will be '8' when the sum of each list has been done
		/// </summary>
		int TotalCount { get; }

		IEnumerable<K> Keys { get; }

		IEnumerable<V> Values { get; }

		void Add (K key, V value);

		void AddRange (K key, IEnumerable<V> values);

		/// <summary>
		/// Returns false when the move does not take place.
		/// </summary>
		bool Move (K fromKey, K toKey);

		bool Remove (K key);

		bool Remove (K key, V value);

		bool RemoveAt (K key, int index);

		void Clear ();


		/// <summary>
		/// Returns true if the MultiDictionary contains the key
		/// </summary>
		/// <returns>true if the MultiDictionary contains the key</returns>
		/// <param name="key">key</param>
		bool ContainsKey (K key);

		IList<V> Get (K key);

		IList<V> this [K key] { get; }

		/// <summary>
		/// Pop and Shift take a value from the two ends of a key's list.
		/// </summary>
		V Pop (K key);

		V Shift (K key);
	}
}
