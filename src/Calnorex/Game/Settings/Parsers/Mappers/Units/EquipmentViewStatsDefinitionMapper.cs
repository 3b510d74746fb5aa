/*
 * Builds the view-side stats of one equipment level from its DTO. Each attack goes through
 * AttackViewDefinitionMapper, and each skill becomes a SkillViewDefinition made of its name and
 * Special value. Both lists are then stored together with the level and the optional view level.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;


namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
  /// <summary>
  /// Mapper
  /// </summary>
  public class EquipmentViewStatsDefinitionMapper : IMapper<EquipmentViewStatsDefinition, EquipmentViewStatsDefinitionDto>
  {
    /// <summary>
    /// Map from EquipmentViewStatsDefinitionDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public EquipmentViewStatsDefinition Map(EquipmentViewStatsDefinitionDto source)
    {

      var attacks = new List<AttackViewDefinition>();
      var attackMapper = MapperFactory.Get<AttackViewDefinitionMapper>();

      // Nothing here is wrapped in try/catch, so a failing attack surfaces with its own exception;
      // Attacks and Skills must be non-null.
      foreach (var attack in source.Attacks)
      {
        var ad = attackMapper.Map(attack);
        attacks.Add(ad);
      }

      var skills = new List<SkillViewDefinition>();
      foreach (var skill in source.Skills)
      {
        skills.Add(new SkillViewDefinition(skill.Name, skill.Special));
      }

      var view = new EquipmentViewStatsDefinition(
        source.Level,
        source.ViewLevel,
        attacks,
        skills
        );

      return view;
    }
  }

}
