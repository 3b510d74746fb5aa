/*
 * Maps a userGroup lock condition to a group name and a value. Both are kept as raw strings and
 * are null when their attributes are absent.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class UserControlGroupUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "group", Type = typeof(string))]
        public string Group { get; set; }

        [XmlAttribute(AttributeName = "value", Type = typeof(string))]
        public string Value { get; set; }
    }
}
