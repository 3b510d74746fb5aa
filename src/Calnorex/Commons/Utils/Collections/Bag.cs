using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Counts how many of each item there are. Enumerating gives each item once; Count is the
	/// number of distinct items and TotalCount the sum of the quantities.
	/// </summary>
	public class Bag<T> : IEnumerable<T>
	{
		private readonly Dictionary<T, int> quantities;

		public Bag()
		{
			quantities = new Dictionary<T, int>();
		}

		public Bag(Bag<T> other)
		{
			quantities = other == null ? new Dictionary<T, int>() : new Dictionary<T, int>(other.quantities);
		}

		public int Count
		{
			get { return quantities.Count; }
		}

		public int TotalCount
		{
			get
			{
				int total = 0;
				foreach (int quantity in quantities.Values)
				{
					total += quantity;
				}
				return total;
			}
		}

		public IEnumerable<T> Keys
		{
			get { return quantities.Keys; }
		}

		/// <summary>
		/// Zero for an item that is not in the bag.
		/// </summary>
		public int GetQuantity(T item)
		{
			int quantity;
			quantities.TryGetValue(item, out quantity);
			return quantity;
		}

		public void Add(T item, int quantity)
		{
			int current = GetQuantity(item) + quantity;
			if (current > 0)
			{
				quantities[item] = current;
			}
			else
			{
				quantities.Remove(item);
			}
		}

		/// <summary>
		/// An item whose quantity reaches zero leaves the bag.
		/// </summary>
		public void Remove(T item, int quantity)
		{
			Add(item, -quantity);
		}

		public void Clear()
		{
			quantities.Clear();
		}

		public Dictionary<T, int> ToDictionary()
		{
			return new Dictionary<T, int>(quantities);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return quantities.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
