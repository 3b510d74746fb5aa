using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Calnorex.Commons.Utils.Resolver
{
	/// <summary>
	/// Fills the placeholders of a name pattern: "Units/{unit}Lvl{unitLevel}-{teamId}" with unit
	/// "Samurai", unitLevel "2" and teamId "1" gives "Units/SamuraiLvl2-1". A placeholder without
	/// a value stays as it is.
	/// </summary>
	public static class NameResolver
	{
		private static readonly Regex placeholder = new Regex(@"\{([^{}]+)\}");

		public static string Resolve(string name)
		{
			return Resolve(name, new Dictionary<string, string>());
		}

		public static string Resolve<T>(string name, IDictionary<string, T> values)
		{
			if (string.IsNullOrEmpty(name) || values == null)
			{
				return name;
			}
			return placeholder.Replace(name, match =>
			{
				T value;
				return values.TryGetValue(match.Groups[1].Value, out value) && value != null ? value.ToString() : match.Value;
			});
		}
	}
}
