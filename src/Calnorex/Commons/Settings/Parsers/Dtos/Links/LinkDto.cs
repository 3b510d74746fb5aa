/*
 * One named link: LinkName comes from the name attribute and Reference from the ref attribute,
 * both kept as plain strings.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Links
{
    public class LinkDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string LinkName { get; set; }

        [XmlAttribute(AttributeName = "ref", Type = typeof(string))]
        public string Reference { get; set; }
    }
}
