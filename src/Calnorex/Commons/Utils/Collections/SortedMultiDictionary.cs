using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// A MultiDictionary whose keys come out in ascending order.
	/// </summary>
	public class SortedMultiDictionary<K, V> : MultiDictionary<K, V>
	{
		public SortedMultiDictionary() : base(new SortedDictionary<K, List<V>>())
		{
		}
	}
}
