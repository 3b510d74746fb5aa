/*
 * One rectangle of an area, given by x, y, width and length. Every value is a nullable int, so an
 * unset value stays null instead of becoming 0, which lets callers tell a missing attribute from a
 * zero.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class RectangleDto
    {
        [XmlAttribute(AttributeName = "x", Type = typeof(int?))]
        public int? X { get; set; }

        [XmlAttribute(AttributeName = "y", Type = typeof(int?))]
        public int? Y { get; set; }

        [XmlAttribute(AttributeName = "width", Type = typeof(int?))]
        public int? Width { get; set; }

        [XmlAttribute(AttributeName = "length", Type = typeof(int?))]
        public int? Length { get; set; }
    }
}
