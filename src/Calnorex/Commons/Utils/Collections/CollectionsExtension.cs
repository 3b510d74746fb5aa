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

		/// <summary>
		/// Merges the elements that share a ConsolidationKey (IConsolidable) into one, in the order
		/// of their first appearance; other elements are kept as they are and nulls are left out.
		/// </summary>
		public static List<T> Consolidate<T>(this IEnumerable<T> collection)
		{
			List<T> result = new List<T>();
			Dictionary<string, int> indexByKey = new Dictionary<string, int>();
			foreach (T element in collection)
			{
				if (element == null)
				{
					continue;
				}
				IConsolidable<T> consolidable = element as IConsolidable<T>;
				int index;
				if (consolidable == null)
				{
					result.Add(element);
				}
				else if (indexByKey.TryGetValue(consolidable.ConsolidationKey, out index))
				{
					result[index] = ((IConsolidable<T>)result[index]).Consolidate(element);
				}
				else
				{
					indexByKey[consolidable.ConsolidationKey] = result.Count;
					result.Add(element);
				}
			}
			return result;
		}
	}
}
