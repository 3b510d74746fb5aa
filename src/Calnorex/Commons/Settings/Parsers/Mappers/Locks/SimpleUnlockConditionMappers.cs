/*
 * Maps the unlock conditions that need no item lookups, each copying its DTO fields into the
 * matching condition. The user condition compares with a long operator and the preference
 * condition with a string operator, both from RelationalOperatorMapper. The nested condition gets
 * its inner conditions from MultipleUnlockConditionMapper and combines them under the DTO's
 * OperatorId.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Maps a "user" condition.
	/// </summary>
	public class UserUnlockConditionMapper : UnlockConditionMapper<UserUnlockConditionDto>
	{
		protected override IUnlockCondition Map (UserUnlockConditionDto dto)
		{
			return new UserUnlockCondition (dto.UserId, dto.VgnId, MapperFactory.Get<RelationalOperatorMapper<long>> ().Map (dto.Operator));
		}
	}

	/// <summary>
	/// Maps a "timeMachineState" condition.
	/// </summary>
	public class TimeMachineUnlockConditionMapper : UnlockConditionMapper<TimeMachineUnlockConditionDto>
	{
		protected override IUnlockCondition Map (TimeMachineUnlockConditionDto dto)
		{
			// There is no operator; the condition holds just the code and the awake flag.
			return new TimeMachineUnlockCondition (dto.Code, dto.IsAwake);
		}
	}

	/// <summary>
	/// Maps a "switch" condition.
	/// </summary>
	public class SwitchUnlockConditionMapper : UnlockConditionMapper<SwitchUnlockConditionDto>
	{
		protected override IUnlockCondition Map (SwitchUnlockConditionDto dto)
		{
			return new SwitchUnlockCondition (dto.Name, dto.Enabled);
		}
	}

	/// <summary>
	/// Maps a "userGroup" condition.
	/// </summary>
	public class UserControlGroupUnlockConditionMapper : UnlockConditionMapper<UserControlGroupUnlockConditionDto>
	{
		protected override IUnlockCondition Map (UserControlGroupUnlockConditionDto dto)
		{
			// Group and value pass through unchanged.
			return new UserControlGroupUnlockCondition (dto.Group, dto.Value);
		}
	}

	/// <summary>
	/// Maps a preference condition.
	/// </summary>
	public class UserPrefsUnlockConditionMapper : UnlockConditionMapper<UserPrefsUnlockConditionDto>
	{
		protected override IUnlockCondition Map (UserPrefsUnlockConditionDto dto)
		{
			return new UserPrefsUnlockCondition (dto.Key, dto.Value, MapperFactory.Get<RelationalOperatorMapper<string>> ().Map (dto.Operator));
		}
	}

	/// <summary>
	/// Maps a "nested" condition with the conditions in it.
	/// </summary>
	public class NestedUnlockConditionMapper : UnlockConditionMapper<NestedUnlockConditionDto>
	{
		protected override IUnlockCondition Map (NestedUnlockConditionDto dto)
		{
			// The nested DTO itself is given to MultipleUnlockConditionMapper, which yields the
			// inner conditions; they are passed on as that IEnumerable without being copied into a
			// list here.
			IEnumerable<IUnlockCondition> conditions = MapperFactory.Get<MultipleUnlockConditionMapper> ().Map (dto);
			return new NestedUnlockCondition (dto.OperatorId, conditions);
		}
	}
}
