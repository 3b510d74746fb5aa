/*
 * Per-level entry holding an int level and an int? viewLevel, so an entry can omit viewLevel and
 * still be told apart from one set to zero. Attacks and skills use the same wrapper and item
 * element names as CombatStatsDto but hold AttackViewDto and SkillViewDto items.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatStatsViewDto
    {
        [XmlAttribute(AttributeName = "level", Type = typeof(int))]
        public int Level { get; set; }
 
        [XmlAttribute(AttributeName = "viewLevel", Type = typeof(int?))]
        public int? ViewLevel { get; set; }
 
        [XmlArray(ElementName = "attacks", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "attack", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<AttackViewDto> Attacks;
 
        [XmlArray(ElementName = "skills", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "skill", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<SkillViewDto> Skills;
    }
}
