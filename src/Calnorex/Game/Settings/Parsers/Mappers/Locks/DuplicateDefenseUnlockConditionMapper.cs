/*
 * Maps a duplicate defense unlock DTO to a DuplicateDefenseUnlockCondition without reading the
 * DTO, so each call returns a new parameterless instance.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Models.Locks.Conditions;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
    public class DuplicateDefenseUnlockConditionMapper : UnlockConditionMapper<DuplicateDefenseUnlockConditionDto>
    {
        protected override IUnlockCondition Map(DuplicateDefenseUnlockConditionDto dto)
        {
            return new DuplicateDefenseUnlockCondition();
        }
    }
}
