/*
 * Pairs a unit code with a level, the level taken from the value attribute.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Units
{
    public class UnitLevelEntryDto
    {
        [XmlAttribute(AttributeName = "unit-code", Type = typeof(int))]
        public int UnitCode { get; set; }

        [XmlAttribute(AttributeName = "value", Type = typeof(int))]
        public int UnitLevel { get; set; }
    }
}
