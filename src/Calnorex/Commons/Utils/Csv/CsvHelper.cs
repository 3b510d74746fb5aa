using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Calnorex.Commons.Utils.Csv
{
	/// <summary>
	/// Splits comma-separated values, as settings attributes carry them ("1, 2, 3"). Each value is
	/// trimmed and empty values are dropped, so null or "" gives an empty result. Numbers are
	/// read in the invariant culture.
	/// </summary>
	public static class CsvHelper
	{
		public static T[] Split<T>(string csv, Func<string, T> map)
		{
			var result = new List<T>();
			if (!string.IsNullOrEmpty(csv))
			{
				foreach (string value in csv.Split(','))
				{
					string trimmed = value.Trim();
					if (trimmed.Length > 0)
					{
						result.Add(map(trimmed));
					}
				}
			}
			return result.ToArray();
		}

		public static string[] GetStrings(string csv)
		{
			return Split(csv, value => value);
		}

		public static int[] GetIntegers(string csv)
		{
			return Split(csv, value => int.Parse(value, CultureInfo.InvariantCulture));
		}

		public static float[] GetFloats(string csv)
		{
			return Split(csv, value => float.Parse(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// "x,y,z"; fewer than three values throw.
		/// </summary>
		public static Vector3 GetVector3(string csv)
		{
			float[] values = GetFloats(csv);
			return new Vector3(values[0], values[1], values[2]);
		}

		public static HashSet<string> GetStringsSet(string csv)
		{
			return new HashSet<string>(GetStrings(csv));
		}

		public static HashSet<string> GetLowerStringsSet(string csv)
		{
			return new HashSet<string>(Split(csv, value => value.ToLowerInvariant()));
		}
	}
}
