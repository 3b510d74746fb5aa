/*
 * Holds one level of combat stats read from XML: the level attribute, four nested stat blocks and
 * two lists. Level is a property and the rest are public fields. Every child element uses the same
 * combat schema namespace.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;


namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class EquipmentStatsDefinitionDto
    {
        [XmlAttribute(AttributeName="level", Type=typeof(int))]
        public int Level
        {
            get; set;
        }

        #region Stats Section
        /// <summary>
        /// Each stat block maps to its own DTO type. These fields start as null until the parser
        /// fills them.
        /// </summary>
        [XmlElement(ElementName = "hp", Namespace = "http://schemas.example/schema/game/combat", Type = typeof(HPDto))]
        public HPDto Hp;

        [XmlElement(ElementName = "damageBonus", Namespace = "http://schemas.example/schema/game/combat", Type = typeof(DamageBonusDto))]
        public DamageBonusDto DamageBonus;

        [XmlElement(ElementName = "criticalBonus", Namespace = "http://schemas.example/schema/game/combat", Type = typeof(CriticalBonusDto))]
        public CriticalBonusDto CriticalBonus;

        [XmlElement(ElementName = "resistances", Namespace = "http://schemas.example/schema/game/combat", Type = typeof(ResistancesDefinitionDto))]
        public ResistancesDefinitionDto Resistances;
        #endregion

        #region Attacks
        /// <summary>
        /// Attacks are read from an "attacks" wrapper element that holds one "attack" element per
        /// entry. Skills below follow the same wrapper pattern.
        /// </summary>
        [XmlArray(ElementName = "attacks", Namespace = "http://schemas.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "attack", Namespace = "http://schemas.example/schema/game/combat")]
        public List<AttackDto> Attacks;
        #endregion

        #region Skills
        [XmlArray(ElementName = "skills", Namespace = "http://schemas.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "skill", Namespace = "http://schemas.example/schema/game/combat")]
        public List<SkillDto> Skills;
        #endregion

    }
}
