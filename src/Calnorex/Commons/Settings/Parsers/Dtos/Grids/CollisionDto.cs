/*
 * Holds one collision entry read from XML attributes: a string id, an accepts value kept as raw
 * text, an integer weight and a walkable flag. No parsing or checks happen in this class.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class CollisionDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(string))]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "accepts", Type = typeof(string))]
        public string Accepts { get; set; }

        [XmlAttribute(AttributeName = "weight", Type = typeof(int))]
        public int Weight { get; set; }

        [XmlAttribute(AttributeName = "walkable", Type = typeof(bool))]
        public bool Walkable { get; set; }
    }
}
