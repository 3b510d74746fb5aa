/*
 * Turns the empty-depot XML payload into an EmptyDepotUnlockCondition; because the payload has no
 * fields, every call yields a new parameterless condition.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class EmptyDepotUnlockConditionMapper : UnlockConditionMapper<EmptyDepotUnlockConditionDto>
	{
		protected override IUnlockCondition Map(EmptyDepotUnlockConditionDto dto)
		{
			return new EmptyDepotUnlockCondition();
		}
	}
}
