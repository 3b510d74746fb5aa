/*
 * Maps an early unlock condition, which refers to another lock by its id.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;


namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class EarlyUnlockConditionMapper:UnlockConditionMapper<EarlyUnlockConditionDto>
	{
		protected override IUnlockCondition Map (EarlyUnlockConditionDto dto)
		{
			var lockMapper = MapperFactory.Get<LockMapper>();
			// The Lock returned here is discarded. The call registers a lock built from that id in
			// the shared lock settings before the condition referring to it is created.
			lockMapper.Map (new LockDto(dto.LockId));
			return new EarlyUnlockCondition (dto.LockId);
		}
	}
}
