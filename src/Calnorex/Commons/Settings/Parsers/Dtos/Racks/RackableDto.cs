/*
 * Reads the rack attribute of an element into an integer RackId.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Racks
{
	public class RackableDto
	{
        [XmlAttribute(AttributeName = "rack", Type = typeof(int))]
        public int RackId { get; set; }
    }
}
