/*
 * Holds one int value attribute for an armor class stat entry, one of the IUnitStatDto types.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class ArmorClassModifierDto : IUnitStatDto
    {
        public ArmorClassModifierDto()
        {
        }

        [XmlAttribute(AttributeName="value", Type=typeof(int))]
        public int Value { get; set; }
    }
}
