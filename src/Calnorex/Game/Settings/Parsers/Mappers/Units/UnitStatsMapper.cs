/*
 * Builds one level of a unit's stats model from its parsed DTO, the view definition already built
 * for that level and the known skill types. Attacks and skills go through AttackDefinitionMapper
 * with view data looked up by name, and resistances go through ResistancesDefinitionMapper. Lives
 * and the reward for killing the hero, mapped by RewardMapper, are added on top. A failure while
 * mapping an attack or skill is rethrown with the level put in front of the message.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;


namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
  /// <summary>
  /// Mapper
  /// </summary>
  public class UnitStatsMapper : IMapper<UnitStatsDefinition, Int32, UnitStatsDto, UnitViewStatsDefinition, Dictionary<String, SkillType>>
  {
    /// <summary>
    /// Map from UnitStatsDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public UnitStatsDefinition Map(Int32 sourceCode, UnitStatsDto source, UnitViewStatsDefinition unitViewStatDefinition, Dictionary<String, SkillType> skillTypes)
    {
      var attacks = new List<AttackDefinition>();
      var attackMapper = MapperFactory.Get<AttackDefinitionMapper>();

      // Rethrowing keeps only the message text, without the inner exception: a failure on level 5
      // reads "UnitStatsDefinition Level 5. " followed by the original message.
      foreach (var attack in source.Attacks)
      {
        try
        {
          var ad = attackMapper.Map(sourceCode, attack, unitViewStatDefinition.GetAttack(attack.Name), skillTypes);
          attacks.Add(ad);
        }
        catch(Exception e)
        {
          throw new Exception("UnitStatsDefinition Level " + source.Level + ". " + e.Message);
        }
      }

      var skills = new List<SkillDefinition>();
      foreach (var skill in source.Skills)
      {
        try
        {
          var attack = skill.Attack != null ? attackMapper.Map(sourceCode, skill.Attack, unitViewStatDefinition.GetAttack(skill.Attack.Name), skillTypes) : null;
          // Skills with no attack element get a null attack; an unset InitialCooldown becomes 0
          // and an unset Chance becomes 100.
          skills.Add(new SkillDefinition(skill.Name, skill.Trigger, skill.InitialCooldown ?? 0, skill.Cooldown, skill.Uses, skill.Chance ?? 100,                                       skill.SkillClass, attack, StatusesMapper.ParseParameters(skill.Params), unitViewStatDefinition.GetSkill(skill.Name)));
        }
        catch (Exception e)
        {
          throw new Exception("UnitStatsDefinition Level " + source.Level + " Skill " + skill.Name + ". " + e.Message);
        }
      }

      var resistancesMapper = MapperFactory.Get<ResistancesDefinitionMapper>();
      var rewardMapper = MapperFactory.Get<RewardMapper>();

      var resistances = resistancesMapper.Map(source.Resistances);

      var reward = rewardMapper.Map(source.HeroKillReward);

      // Absent hp, damage bonus and critical bonus elements yield 0, but an absent lives element
      // yields 1, so every unit gets at least the default of one life.
      var unitDefinition = new UnitStatsDefinition(
        source.Level,
        source.Hp != null             ? source.Hp.Value : 0,
        source.DamageBonus != null    ? source.DamageBonus.Min  : 0,
        source.DamageBonus != null    ? source.DamageBonus.Max : 0, 
        source.CriticalBonus != null  ? source.CriticalBonus.Value : 0,
        source.Lives != null          ? source.Lives.Value : 1,
        resistances,
        attacks,
        skills,
        unitViewStatDefinition,
        reward
        );
      
      return unitDefinition;
    }
  }
}
