/*
 * Builds the view-side stats of one unit level from its DTO. Attacks go through
 * AttackViewDefinitionMapper, and skills become pairs of name and Special value. The
 * comma-separated defense categories text becomes a list of strings.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;


namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
  /// <summary>
  /// Mapper
  /// </summary>
  public class UnitViewStatsMapper : IMapper<UnitViewStatsDefinition, UnitViewStatsDto>
  {
    /// <summary>
    /// Map from UnitViewStatsDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public UnitViewStatsDefinition Map(UnitViewStatsDto source)
    {

      var attacks = new List<AttackViewDefinition>();
      var attackMapper = MapperFactory.Get<AttackViewDefinitionMapper>();

      foreach (var attack in source.Attacks)
      {
        var ad = attackMapper.Map(attack);
        attacks.Add(ad);
      }

      var defenseCategories = new List<String>();
      // A missing element or empty text gives an empty list. The split does no trimming or
      // filtering, so "infantry, armor" yields "infantry" and " armor", and "a,,b" yields an empty
      // middle entry.
      if (source.DefenseCategories != null && !String.IsNullOrEmpty(source.DefenseCategories.Value))
      {
        defenseCategories = new List<string>(source.DefenseCategories.Value.Split(','));
      }


      var skills = new List<SkillViewDefinition>();
      foreach (var skill in source.Skills)
      {
        skills.Add(new SkillViewDefinition(skill.Name, skill.Special));
      }

      var view = new UnitViewStatsDefinition(
        source.Level,
        source.ViewLevel,
        defenseCategories,
        attacks,
        skills
        );
      
      return view;
    }
  }
}
