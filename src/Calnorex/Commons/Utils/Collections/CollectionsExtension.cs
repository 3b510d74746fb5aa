using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Helpers for writing collections into logs and reports.
	/// </summary>
	public static class CollectionsExtension
	{
		/// <summary>
		/// Writes the elements as "[a, b, c]"; a null collection gives "null".
		/// </summary>
		public static string ToString<T>(this IEnumerable<T> collection)
		{
			return ToString((IEnumerable)collection);
		}

		public static string ToString<K, V>(this IDictionary<K, V> dictionary)
		{
			return ToString((IEnumerable)dictionary);
		}

		public static string ToString(IEnumerable collection)
		{
			if (collection == null)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder("[");
			foreach (object element in collection)
			{
				if (sb.Length > 1)
				{
					sb.Append(", ");
				}
				sb.Append(element);
			}
			return sb.Append(']').ToString();
		}
	}
}
