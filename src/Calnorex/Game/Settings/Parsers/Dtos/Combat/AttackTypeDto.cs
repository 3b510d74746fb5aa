/*
 * Holds one string value attribute for an attack type stat entry, one of the IUnitStatDto types.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class AttackTypeDto : IUnitStatDto
    {
        public AttackTypeDto()
        {
        }

        [XmlAttribute(AttributeName="value", Type=typeof(string))]
        public string Value { get; set; }
    }
}
