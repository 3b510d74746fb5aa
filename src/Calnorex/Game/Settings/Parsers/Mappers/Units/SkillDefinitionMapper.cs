/*
 * Builds a SkillDefinition from a parsed SkillDto by first mapping each nested attack DTO through
 * the AttackDefinitionMapper obtained from MapperFactory, then combining those attacks with the
 * skill's own fields, its parsed params and the view entry that the stats view definition holds
 * for the skill's name.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class SkillDefinitionMapper : IMapper<SkillDefinition, int, SkillDto, CombatStatsViewDefinition, CombatViewSettings, Dictionary<string, SkillType>>
    {
        public SkillDefinition Map (int sourceCode, SkillDto source, 
            CombatStatsViewDefinition combatStatsViewDefinition, CombatViewSettings combatViewSettings, 
            Dictionary<string, SkillType> skillTypes)
        {
            var attacks = new List<AttackDefinition>();
            // A skill with no Attacks list gets an empty list rather than null.
            if (source.Attacks != null)
            {
                var attackDtoMapper = MapperFactory.Get<AttackDefinitionMapper>();
                foreach (var attackDto in source.Attacks)
                {
                    try
                    {
                        var attack = attackDtoMapper.Map (sourceCode, attackDto, combatStatsViewDefinition, combatViewSettings, skillTypes);
                        attacks.Add(attack);
                    }
                    catch (Exception e)
                    {
                        // The failure is rethrown with the skill name prefixed to the inner
                        // message, so a bad attack reports which skill contains it.
                        throw new Exception("SkillDefinition Skill " + source.Name + " attacks. " + e.Message);
                    }
                }
            }

            // Missing optional values take defaults here: InitialCooldown falls back to 0 and
            // Chance to 100f, so a DTO with neither starts ready and always triggers at 100.
            var skill = new SkillDefinition (
                            source.Name,
                            source.Trigger,
                            (source.InitialCooldown.HasValue) ? source.InitialCooldown.Value : 0,
                            source.Cooldown,
                            source.Uses,
                            (source.Chance.HasValue) ? source.Chance.Value : 100f,
                            source.SkillClass,
                            attacks,
                            StatusesMapper.ParseParameters(source.Params), 
                            combatStatsViewDefinition.GetSkill(source.Name));


            return skill;
        }
    }
}
