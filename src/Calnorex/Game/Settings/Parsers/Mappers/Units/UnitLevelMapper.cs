/*
 * Flattens a UnitLevelDto into one UnitLevelDefinition holding a code and default value, then adds
 * one entry per unit code for each user level, taken from the nested level lists.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class UnitLevelMapper : IMapper<UnitLevelDefinition, UnitLevelDto>
    {
        public UnitLevelDefinition Map(UnitLevelDto dto)
        {
            var unitLevelDefinition = new UnitLevelDefinition(dto.Code, dto.DefaultValue);

            // Null level lists and null entry lists are skipped, leaving only the default value.
            if (dto.Levels != null)
            {
                foreach (var userLevelDto in dto.Levels)
                {
                    if (userLevelDto.Entries != null)
                    {
                        foreach (var entryDto in userLevelDto.Entries)
                        {
                            // Each entry records which unit level a unit code has at the enclosing
                            // user level.
                            unitLevelDefinition.AddEntry(entryDto.UnitCode, userLevelDto.UserLevel, entryDto.UnitLevel);
                        }
                    }
                }
            }

            return unitLevelDefinition;
        }
    }
}
