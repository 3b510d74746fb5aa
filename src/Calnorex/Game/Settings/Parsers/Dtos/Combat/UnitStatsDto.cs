using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat {
  /// <summary>
  /// Stats base de la Unit por nivel
  /// </summary>
  public class UnitStatsDto {
    /// <summary>
    /// estadistica hp
    /// </summary>
    [XmlElement(ElementName = "hp", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(HPDto))]
    public HPDto Hp;

    /// <summary>
    /// estadistica damageBonus
    /// </summary>
    [XmlElement(ElementName = "damageBonus", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(DamageBonusDto))]
    public DamageBonusDto DamageBonus;

    /// <summary>
    /// estadistica criticalBonus
    /// </summary>
    [XmlElement(ElementName = "criticalBonus", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(CriticalBonusDto))]
    public CriticalBonusDto CriticalBonus;

    /// <summary>
    /// estadistica lives
    /// </summary>
    [XmlElement(ElementName = "lives", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(LivesDto))]
    public LivesDto Lives;

    /// <summary>
    /// lista de resistances de la unit
    /// </summary>
    [XmlElement(ElementName = "resistances", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(ResistancesDefinitionDto))]
    public ResistancesDefinitionDto Resistances;

    /// <summary>
    /// lista de attackones
    /// </summary>
    [XmlArrayItem(ElementName = "attack", Namespace = "http://www.studio.example/schema/game/combat")]
    [XmlArray(ElementName = "attacks", Namespace = "http://www.studio.example/schema/game/combat", IsNullable = false)]
    public List<AttackDto> Attacks;

    /// <summary>
    /// lista de skills
    /// </summary>
    [XmlArray(ElementName = "skills", Namespace = "http://www.studio.example/schema/game/combat", IsNullable = false)]
    [XmlArrayItem(ElementName = "skill", Namespace = "http://www.studio.example/schema/game/combat")]
    public List<SkillDto> Skills;

    /// <summary>
    /// recompensa por matar al heroe
    /// </summary>
    [XmlElement(ElementName = "heroKillReward")]
    public RewardDto HeroKillReward;

    /// <summary>
    /// atributo Level
    /// </summary>
    [XmlAttribute(AttributeName = "level", Type = typeof(Int32))]
    public Int32 Level { get; set; }

  }
}
