/*
 * Stats for one level, read from XML. Level is an int attribute. HP, damage bonus, critical bonus,
 * evasion, lives and resistances are single nested elements. Modifiers, attacks and skills are
 * wrapped lists, each an outer element holding repeated items. Two reward elements and a bonus
 * element complete the set. All sections are fields without initializers, so any of them can be
 * null on a new instance.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatStatsDto
    {
        [XmlAttribute(AttributeName = "level", Type = typeof(int))]
        public int Level { get; set; }
 
        [XmlElement(ElementName = "hp", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(HPDto))]
        public HPDto Hp;
 
        [XmlElement(ElementName = "damageBonus", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(DamageBonusDto))]
        public DamageBonusDto DamageBonus;
 
        [XmlElement(ElementName = "criticalBonus", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CriticalBonusDto))]
        public CriticalBonusDto CriticalBonus;
 
        [XmlElement(ElementName = "evasion", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(EvasionDto))]
        public EvasionDto Evasion;
 
        [XmlElement(ElementName = "lives", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(LivesDto))]
        public LivesDto Lives;
 
        [XmlElement(ElementName = "resistances", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(ResistancesDefinitionDto))]
        public ResistancesDefinitionDto Resistances;
 
        /// <summary>
        /// The modifiers wrapper is the only one here declared with IsNullable = true; attacks and
        /// skills use false.
        /// </summary>
        [XmlArray(ElementName = "modifiers", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = true)]
        [XmlArrayItem(ElementName = "modifier", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<DamageModifierDto> Modifiers;
 
        [XmlArray(ElementName = "attacks", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "attack", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<AttackDto> Attacks;
 
        [XmlArray(ElementName = "skills", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "skill", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<SkillDto> Skills;
 
        /// <summary>
        /// heroKillReward and survivalReward declare no Namespace, unlike the other elements in
        /// this class, and both map to the same RewardDto type.
        /// </summary>
        [XmlElement(ElementName = "heroKillReward")]
        public RewardDto HeroKillReward;
 
        [XmlElement(ElementName = "survivalReward")]
        public RewardDto SurvivalReward;
 
        /// <summary>
        /// The element is named bonus but the field is RewardBonus, so a search by element name
        /// will not find the field name.
        /// </summary>
        [XmlElement(ElementName = "bonus", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(RewardBonusDto))]
        public RewardBonusDto RewardBonus;
    }
}
