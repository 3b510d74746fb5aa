/*
 * Builds a ContinentDefinition from its DTO, parsing the attack wave text into integers with
 * CsvHelper. It then sets a seal lock and a visibility lock through one LockMapper and a chest
 * constraint through ChestConstraintMapper, all as properties after construction.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using UnityEngine;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class ContinentDefinitionMapper : IMapper<ContinentDefinition, ContinentDefinitionDto>
    {
        public ContinentDefinition Map(ContinentDefinitionDto dto)
        {
            var result = new ContinentDefinition(dto.Code, dto.Name, dto.MaxTerritoriesUnderAttack, CsvHelper.GetIntegers(dto.TerritoriesUnderAttackWaves), dto.WaveIndexCode, dto.Island);
            var lockMapper = MapperFactory.Get<LockMapper>();
            result.SealLock = lockMapper.Map(dto.SealLock);

            result.VisibilityLock = lockMapper.Map(dto.VisibilityLock);

            var chestConstraintMapper = MapperFactory.Get<ChestConstraintMapper>();
            // This is null when the DTO has no chest section, because ChestConstraintMapper
            // returns null in that case.
            result.ChestConstraint = chestConstraintMapper.Map(dto.ChestConstraint);

            return result;
        }
    }
}
