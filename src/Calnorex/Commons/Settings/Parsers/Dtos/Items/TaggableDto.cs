/*
 * Holds an item's tags as the single raw string from the tags attribute.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    public class TaggableDto
    {
        [XmlAttribute(AttributeName = "tags", Type = typeof(string))]
        public string Tags { get; set; }
    }
}
