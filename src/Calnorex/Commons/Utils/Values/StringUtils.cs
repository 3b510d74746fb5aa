using System.Text.RegularExpressions;

namespace Calnorex.Commons.Utils.Values
{
	public static class StringUtils
	{
		private static readonly Regex email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

		/// <summary>
		/// "army" gives "Army"; null and "" come back as they are.
		/// </summary>
		public static string Capitalize(string text)
		{
			return string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
		}

		/// <summary>
		/// "Facebook" gives "facebook"; null and "" come back as they are.
		/// </summary>
		public static string Uncapitalize(this string text)
		{
			return string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text.Substring(1);
		}

		/// <summary>
		/// One "@" with a name before it and a dotted domain after it, without spaces.
		/// </summary>
		public static bool IsValidEmail(string text)
		{
			return !string.IsNullOrEmpty(text) && email.IsMatch(text.Trim());
		}
	}
}
