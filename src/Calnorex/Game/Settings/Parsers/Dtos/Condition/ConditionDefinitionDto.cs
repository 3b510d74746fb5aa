/*
 * XML shape of one condition: a type string, an invert flag, and property elements placed directly
 * under the condition with no wrapper. ConditionDefinitionMapper keys the properties by name and
 * rejects repeated names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Condition
{
    [XmlInclude(typeof(ConditionDefinitionDto))]
    public class ConditionDefinitionDto
    {
        [XmlElement("property", typeof(SubTaskPropertyDefinitionDto))]
        public List<SubTaskPropertyDefinitionDto> Properties;

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "invert", Type = typeof(bool))]
        public bool Invert { get; set; }
    }
}
