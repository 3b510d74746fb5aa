/*
 * A nested unlock condition that inherits every child condition list and reads its type attribute
 * into OperatorId.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class NestedUnlockConditionDto : MultipleUnlockConditionDto, IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string OperatorId {get; set;}
    }
}
