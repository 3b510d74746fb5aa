using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat {
  /// <summary>
  /// Stats de view de la Unit por nivel
  /// </summary>
  public class UnitViewStatsDto {

    /// <summary>
    /// lista de defenseCategories
    /// </summary>
    [XmlElement(ElementName = "defenseCategories", Namespace = "http://www.studio.example/schema/game/combat", Type = typeof(UnitDefenseCategoriesDto))]
    public UnitDefenseCategoriesDto DefenseCategories;


    /// <summary>
    /// lista de attackones
    /// </summary>
    [XmlArrayItem(ElementName = "attack", Namespace = "http://www.studio.example/schema/game/combat")]
    [XmlArray(ElementName = "attacks", Namespace = "http://www.studio.example/schema/game/combat", IsNullable = false)]
    public List<AttackViewDto> Attacks;

    /// <summary>
    /// lista de skills
    /// </summary>
    [XmlArray(ElementName = "skills", Namespace = "http://www.studio.example/schema/game/combat", IsNullable = false)]
    [XmlArrayItem(ElementName = "skill", Namespace = "http://www.studio.example/schema/game/combat")]
    public List<SkillViewDto> Skills;

    /// <summary>
    /// atributo Level
    /// </summary>
    [XmlAttribute(AttributeName = "level", Type = typeof(Int32))]
    public Int32 Level { get; set; }

    /// <summary>
    /// atributo ViewLevel
    /// </summary>
    [XmlAttribute(AttributeName = "viewLevel", Type = typeof(Int32?))]
    public Int32? ViewLevel { get; set; }

  }
}
