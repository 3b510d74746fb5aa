/*
 * Unlock condition bounded by from and to values. Both are kept as unparsed strings, and no date
 * parsing happens in this class.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class DateUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "from", Type = typeof(string))]
        public string From { get; set; }

        [XmlAttribute(AttributeName = "to", Type = typeof(string))]
        public string To { get; set; }
    }
}
