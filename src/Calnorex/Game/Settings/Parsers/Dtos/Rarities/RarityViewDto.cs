/*
 * Holds one rarity's display data read from XML: a string id plus five color strings for general,
 * unit, rune, rune icon and text use, each bound to the attribute of the same lowercase name.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Rarities
{
    public class RarityViewDto
    {
        /// <summary>
        /// Id is kept as a string, not a number, matching its declared attribute type.
        /// </summary>
        [XmlAttribute(AttributeName = "id", Type = typeof(string))]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "color", Type = typeof(string))]
        public string Color { get; set; }

        [XmlAttribute(AttributeName = "unitColor", Type = typeof(string))]
        public string UnitColor { get; set; }

        [XmlAttribute(AttributeName = "runeColor", Type = typeof(string))]
        public string RuneColor { get; set; }

        [XmlAttribute(AttributeName = "runeIconColor", Type = typeof(string))]
        public string RuneIconColor { get; set; }

        [XmlAttribute(AttributeName = "textColor", Type = typeof(string))]
        public string TextColor { get; set; }
    }
}
