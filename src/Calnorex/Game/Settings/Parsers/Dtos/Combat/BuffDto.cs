/*
 * Holds one buff entry: a damage bonus string and a buff types string, plus nullable float
 * bonuses, weaknesses and multipliers. It also holds an optional resistances element and a list of
 * damage modifiers, both in the combat schema.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class BuffDto
    {
        /// <summary>
        /// DamageBonus and BuffTypes are raw strings, while every other bonus is a nullable float
        /// that can be left unset.
        /// </summary>
        [XmlAttribute(AttributeName="damageBonus", Type=typeof(string))]
        public string DamageBonus { get; set; }

        [XmlAttribute(AttributeName="criticalBonus", Type=typeof(float?))]
        public float? CriticalBonus { get; set; }

        [XmlAttribute(AttributeName="criticalWeakness", Type=typeof(float?))]
        public float? CriticalWeakness { get; set; }

        [XmlAttribute(AttributeName="precisionBonus", Type=typeof(float?))]
        public float? PrecisionBonus { get; set; }

        [XmlAttribute(AttributeName="evasionBonus", Type=typeof(float?))]
        public float? EvasionBonus { get; set; }

        [XmlAttribute(AttributeName="damageMultiplier", Type=typeof(float?))]
        public float? DamageMultiplier { get; set; }

        [XmlAttribute(AttributeName="damageWeaknessMultiplier", Type=typeof(float?))]
        public float? DamageWeaknessMultiplier { get; set; }

        [XmlAttribute(AttributeName="buffTypes", Type=typeof(string))]
        public string BuffTypes { get; set; }

        /// <summary>
        /// Resistances is declared as one element with its type given explicitly as
        /// ResistancesDefinitionDto.
        /// </summary>
        [XmlElement(ElementName="resistances", Namespace="http://www.calnorex.com/schema/game/combat", Type=typeof(ResistancesDefinitionDto))]
        public ResistancesDefinitionDto Resistances;

        /// <summary>
        /// Modifiers share the DamageModifierDto type and the nullable declaration used for
        /// AttackDto.Modifiers.
        /// </summary>
        [XmlArray(ElementName="modifiers", Namespace="http://www.calnorex.com/schema/game/combat", IsNullable=true)]
        [XmlArrayItem(ElementName="modifier", Namespace="http://www.calnorex.com/schema/game/combat")]
        public List<DamageModifierDto> Modifiers;
    }
}
