/*
 * Data object for a pair of strings, name and value, each marked to bind to an XML attribute of
 * the same name.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Misc
{
    [XmlInclude(typeof(PropertyDto))]
    public class PropertyDto
    {
        public PropertyDto()
        {
        }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "value", Type = typeof(string))]
        public string Value { get; set; }
    }
}
