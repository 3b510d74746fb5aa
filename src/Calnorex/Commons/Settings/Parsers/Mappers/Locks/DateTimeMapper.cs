using System;
using System.Globalization;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Maps a date of the settings ("2016-12-24" or "2016-12-24 18:00:00", local time); null for
	/// none.
	/// </summary>
	public class DateTimeMapper : IMapper<DateTime?, string>
	{
		private static readonly string[] Formats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

		public DateTime? Map(string date)
		{
			if (string.IsNullOrEmpty(date))
			{
				return null;
			}
			return DateTime.ParseExact(date.Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
		}
	}
}
