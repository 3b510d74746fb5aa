/*
 * Converts a SkillTypeDto into a SkillType by copying its name and modifier.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class SkillTypeMapper : IMapper<SkillType, SkillTypeDto>
    {
        public SkillType Map(SkillTypeDto dto)
        {
            var skillType = new SkillType (dto.Name, dto.Modifier);
            return skillType;
        }
    }
}
