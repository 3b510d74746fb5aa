/*
 * Grid placement settings for an item: a collision string, a length and a width, and flags for
 * whether it can be moved, rotated or placed more than once.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    public class PlaceableDto
    {
        /// <summary>
        /// The constructor runs before any property is assigned, so Moveable and Rotatable stay
        /// true unless set to false. Multiplace is set to false explicitly, which matches the bool
        /// default.
        /// </summary>
        public PlaceableDto()
        {
            Moveable = true;
            Rotatable = true;
            Multiplace = false;
        }

        /// <summary>
        /// Kept as a string, the same type as CollisionDto.Id.
        /// </summary>
        [XmlAttribute(AttributeName = "collision", Type = typeof(string))]
        public string Collision { get; set; }

        [XmlAttribute(AttributeName = "length", Type = typeof(int))]
        public int Length { get; set; }

        [XmlAttribute(AttributeName = "width", Type = typeof(int))]
        public int Width { get; set; }

        [XmlAttribute(AttributeName = "moveable", Type = typeof(bool))]
        public bool Moveable { get; set; }

        [XmlAttribute(AttributeName = "rotatable", Type = typeof(bool))]
        public bool Rotatable { get; set; }

        [XmlAttribute(AttributeName = "multiplace", Type = typeof(bool))]
        public bool Multiplace { get; set; }
    }
}
