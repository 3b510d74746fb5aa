/*
 * Holds the attributes and child lists of one attack entry in the combat schema. The numbers are
 * nullable, so each can be left unset, and damage, healing and damage types stay raw strings.
 * Statuses and damage modifiers come as optional wrapped lists.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class AttackDto
    {
        [XmlAttribute(AttributeName="name", Type=typeof(string))]
        public string Name { get; set; }

        /// <summary>
        /// DamageTypes, Damage and Healing are kept as raw strings here; turning them into values
        /// is left to whatever maps this DTO.
        /// </summary>
        [XmlAttribute(AttributeName="damageTypes", Type=typeof(string))]
        public string DamageTypes { get; set; }

        [XmlAttribute(AttributeName="attackType", Type=typeof(string))]
        public string AttackType { get; set; }

        [XmlAttribute(AttributeName="targetType", Type=typeof(string))]
        public string TargetType { get; set; }

        /// <summary>
        /// Every numeric attribute is nullable, so an attack can leave it unset, which is distinct
        /// from zero.
        /// </summary>
        [XmlAttribute(AttributeName="targetsCount", Type=typeof(int?))]
        public int? TargetsCount { get; set; }

        [XmlAttribute(AttributeName="damage", Type=typeof(string))]
        public string Damage { get; set; }

        [XmlAttribute(AttributeName="healing", Type=typeof(string))]
        public string Healing { get; set; }

        [XmlAttribute(AttributeName="criticalChance", Type=typeof(float?))]
        public float? CriticalChance { get; set; }

        [XmlAttribute(AttributeName="criticalMultiplier", Type=typeof(float?))]
        public float? CriticalMultiplier { get; set; }

        [XmlAttribute(AttributeName="precision", Type=typeof(float?))]
        public float? Precision { get; set; }

        [XmlAttribute(AttributeName="sp", Type=typeof(int?))]
        public int? Sp { get; set; }

        [XmlAttribute(AttributeName="cooldown", Type=typeof(int?))]
        public int? Cooldown { get; set; }

        [XmlAttribute(AttributeName="priority", Type=typeof(int?))]
        public int? Priority { get; set; }

        [XmlAttribute(AttributeName="chance", Type=typeof(float?))]
        public float? Chance { get; set; }

        [XmlAttribute(AttributeName="attackClass", Type=typeof(string))]
        public string AttackClass { get; set; }

        [XmlAttribute(AttributeName="skillType", Type=typeof(string))]
        public string SkillType { get; set; }

        /// <summary>
        /// Both lists here are declared IsNullable=true, unlike the config root lists, which are
        /// declared IsNullable=false.
        /// </summary>
        [XmlArray(ElementName="statuses", Namespace="http://www.calnorex.com/schema/game/combat", IsNullable=true)]
        [XmlArrayItem(ElementName="status", Namespace="http://www.calnorex.com/schema/game/combat")]
        public List<StatusDto> Statuses;

        [XmlArray(ElementName="modifiers", Namespace="http://www.calnorex.com/schema/game/combat", IsNullable=true)]
        [XmlArrayItem(ElementName="modifier", Namespace="http://www.calnorex.com/schema/game/combat")]
        public List<DamageModifierDto> Modifiers;
    }
}
