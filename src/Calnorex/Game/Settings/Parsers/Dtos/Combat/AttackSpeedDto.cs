/*
 * Holds one float value attribute for an attack speed stat entry, one of the IUnitStatDto types.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class AttackSpeedDto : IUnitStatDto
    {
        public AttackSpeedDto()
        {
        }

        [XmlAttribute(AttributeName="value", Type=typeof(float))]
        public float Value { get; set; }
    }
}
