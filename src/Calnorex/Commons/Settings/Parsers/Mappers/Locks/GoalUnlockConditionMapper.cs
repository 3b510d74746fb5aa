/*
 * Maps a goal unlock condition to the goal code plus the goal states it accepts.
 */
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Utils.Csv;
using System;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class GoalUnlockConditionMapper : UnlockConditionMapper<GoalUnlockConditionDto>
	{
		protected override IUnlockCondition Map (GoalUnlockConditionDto dto)
		{
			IGoalState[] states;
			// When State is given, each CSV entry is looked up by name through
			// GoalState.GetByName. When State is absent, the condition defaults to the single
			// Completed state.
			if (dto.State != null) {
				states = CsvHelper.Split<GoalState>(dto.State, (str) => GoalState.GetByName (str));
			} else {
				states = new IGoalState[]{ GoalState.Completed };
			}
			return new GoalUnlockCondition (dto.Code, states);
		}
	}
}
