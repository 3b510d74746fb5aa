/*
 * Builds a local-date condition from three CSV lists: days and months become int arrays, and
 * day-of-week names become DayOfWeek values.
 */
using System;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class LocalDateUnlockConditionMapper : UnlockConditionMapper<LocalDateUnlockConditionDto>
	{
		protected override IUnlockCondition Map (LocalDateUnlockConditionDto dto)
		{
			int[] days = CsvHelper.GetIntegers (dto.Days);
			int[] months = CsvHelper.GetIntegers (dto.Months);
			DayOfWeek[] daysOfWeek = CsvHelper.Split<DayOfWeek> (dto.DaysOfWeek, ParseDayOfWeek);

			return new LocalDateUnlockCondition (days, months, daysOfWeek);
		}

		protected DayOfWeek ParseDayOfWeek (string dayName)
		{
			// The final true argument makes the parse case-insensitive, so "monday" and "Monday"
			// both give DayOfWeek.Monday. A name that matches no DayOfWeek member makes Enum.Parse
			// throw.
			return (DayOfWeek)Enum.Parse (typeof(DayOfWeek), dayName, true);
		}
	}
}
