using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;
using Calnorex.Game.Models.Locks.Conditions;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
    /// <summary>
    /// Mapper para as condições de desbloqueio de mundo
    /// </summary>
    public class WorldUnlockConditionMapper : UnlockConditionMapper<WorldUnlockConditionDto>
    {
        #region Construtores
        /// <summary>
        /// Parameterless so MapperFactory can create it; the mapper holds no state.
        /// </summary>
        public WorldUnlockConditionMapper()
        {}
        #endregion

        #region Métodos de mapeamento
        /// <summary>
        /// Mapeia a condição de desbloqueio de mundo
        /// </summary>
        protected override IUnlockCondition Map(WorldUnlockConditionDto dto)
        {
            // The base mapper dispatches here by DTO type; the location string is passed through
            // unchanged, so any validation happens in WorldUnlockCondition, not here.
            var unlockCondition = new WorldUnlockCondition(dto.Location);
            return unlockCondition;
        }
        #endregion
    }
}
