/*
 * Maps a combat stats view DTO to a CombatStatsViewDefinition holding its level, view level,
 * attack views and skill views, each list in DTO order.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class CombatStatsViewMapper : IMapper<CombatStatsViewDefinition, CombatStatsViewDto>
    {
        public CombatStatsViewDefinition Map(CombatStatsViewDto source)
        {
            List<AttackViewDefinition> attacks = new List<AttackViewDefinition>();
            // Attack views go through the shared AttackViewDefinitionMapper.
            AttackViewDefinitionMapper attackViewMapper = MapperFactory.Get<AttackViewDefinitionMapper>();
            foreach (AttackViewDto attackDto in source.Attacks)
            {
                attacks.Add(attackViewMapper.Map(attackDto));
            }

            List<SkillViewDefinition> skills = new List<SkillViewDefinition>();
            foreach (SkillViewDto skillDto in source.Skills)
            {
                // Skill views are built directly from name and special, with no mapper.
                skills.Add(new SkillViewDefinition(skillDto.Name, skillDto.Special));
            }

            CombatStatsViewDefinition result = new CombatStatsViewDefinition(source.Level, source.ViewLevel, attacks, skills);
            return result;
        }
    }
}
