/*
 * Reads one level entry from XML: an int level, an optional viewLevel, and lists of attack and
 * skill view DTOs taken from "attacks" and "skills" wrapper elements.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;



namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class EquipmentViewStatsDefinitionDto
    {
        [XmlAttribute(AttributeName="level", Type= typeof(int))]
        public int Level {
            get;set;
        }

        /// <summary>
        /// Nullable, so an entry without viewLevel keeps null here.
        /// </summary>
        [XmlAttribute(AttributeName="viewLevel", Type=typeof(Nullable<int>))]
        public Nullable<int> ViewLevel
        {
            get; set;
        }

        [XmlArray(ElementName="attacks", Namespace="http://schemas.example/schema/game/combat", IsNullable =false)]
        [XmlArrayItem(ElementName = "attack", Namespace = "http://schemas.example/schema/game/combat")]
        public List<AttackViewDto> Attacks;

        
        [XmlArray(ElementName="skills", Namespace="http://schemas.example/schema/game/combat", IsNullable=false)]
        [XmlArrayItem(ElementName="skill", Namespace="http://schemas.example/schema/game/combat")]
        public List<SkillViewDto> Skills;
    }
}
