/*
 * Holds a critical bonus as a single int read from the value attribute, and implements
 * IUnitStatDto.
 */
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CriticalBonusDto : IUnitStatDto
    {
        [XmlAttribute(AttributeName = "value", Type = typeof(int))]
        public int Value { get; set; }
    }
}
