/*
 * Unlock condition on calendar values: days, months and days of week, each held as one raw string.
 * This class neither splits nor validates them.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class LocalDateUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "days", Type = typeof(string))]
        public string Days { get; set; }

        [XmlAttribute(AttributeName = "months", Type = typeof(string))]
        public string Months { get; set; }

        [XmlAttribute(AttributeName = "daysOfWeek", Type = typeof(string))]
        public string DaysOfWeek { get; set; }
    }
}
