/*
 * Builds one level of an equipment's stats model from its parsed DTO and the view definition
 * already built for that level. Attacks and skills go through AttackDefinitionMapper, each paired
 * with its view data looked up by name, and resistances go through ResistancesDefinitionMapper. A
 * failure while mapping an attack or skill is rethrown with the level, and the skill name where
 * there is one, put in front of the message.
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
  public class EquipmentStatsDefinitionMapper : IMapper<EquipmentStatsDefinition, Int32, EquipmentStatsDefinitionDto, EquipmentViewStatsDefinition, Dictionary<String, SkillType>>
  {
    /// <summary>
    /// Map from EquipmentStatsDefinitionDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public EquipmentStatsDefinition Map(Int32 sourceCode, EquipmentStatsDefinitionDto source, EquipmentViewStatsDefinition viewStatDefinition, Dictionary<String, SkillType> skillTypes)
    {

      var attacks = new List<AttackDefinition>();
      var attackMapper = MapperFactory.Get<AttackDefinitionMapper>();

      // Attacks must not be null, because foreach over a null list throws before any try block is
      // entered. The rethrow keeps only the message text: a failure on level 3 reads
      // "EquipmentStatsDefinition Level 3. " followed by the inner message.
      foreach (var attack in source.Attacks)
      {
        try
        {
          var ad = attackMapper.Map(sourceCode, attack, viewStatDefinition.GetAttack(attack.Name), skillTypes);
          attacks.Add(ad);
        }
        catch (Exception e)
        {
          throw new Exception("EquipmentStatsDefinition Level " + source.Level + ". " + e.Message);
        }
      }

      var skills = new List<SkillDefinition>();
      foreach (var skill in source.Skills)
      {
        try
        {
          // A skill's own attack is optional and stays null when absent; an unset InitialCooldown
          // becomes 0 and an unset Chance becomes 100.
          var attack = skill.Attack != null ? attackMapper.Map(sourceCode, skill.Attack, viewStatDefinition.GetAttack(skill.Attack.Name), skillTypes) : null;
          skills.Add(new SkillDefinition(skill.Name, skill.Trigger, skill.InitialCooldown ?? 0, skill.Cooldown, skill.Uses, skill.Chance ?? 100,
                                         skill.SkillClass, attack, StatusesMapper.ParseParameters(skill.Params), viewStatDefinition.GetSkill(skill.Name)));
        }
        catch (Exception e)
        {
          throw new Exception("EquipmentStatsDefinition Level " + source.Level + " Skill " + skill.Name + ". " + e.Message);
        }
      }

      var resistancesMapper = MapperFactory.Get<ResistancesDefinitionMapper>();

      var resistances = resistancesMapper.Map(source.Resistances);

      // Missing hp, damage bonus or critical bonus elements map to 0, so an item with no
      // damageBonus element gets a 0 to 0 range.
      var equipmentDefinition = new EquipmentStatsDefinition(
        source.Level,
        source.Hp != null             ? source.Hp.Value : 0,
        source.DamageBonus != null    ? source.DamageBonus.Min  : 0,
        source.DamageBonus != null    ? source.DamageBonus.Max : 0,
        source.CriticalBonus != null  ? source.CriticalBonus.Value : 0,
        resistances,
        attacks,
        skills,
        viewStatDefinition
        );


      return equipmentDefinition;
    }
  }

}
