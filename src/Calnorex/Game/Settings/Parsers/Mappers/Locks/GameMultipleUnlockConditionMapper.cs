using System.Collections.Generic;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Game-side override that turns one multiple-condition record into a flat sequence of unlock
	/// conditions, including rule kinds that only this game defines.
	/// </summary>
	public class GameMultipleUnlockConditionMapper : MultipleUnlockConditionMapper
	{
		/// <summary>
		/// This is an iterator, so no mapper is fetched and nothing is mapped until the caller
		/// enumerates the result. Each new enumeration runs the whole mapping again. If a mapper
		/// throws, the conditions yielded before it have already reached the caller.
		/// </summary>
		public override IEnumerable<IUnlockCondition> Map(MultipleUnlockConditionDto dto)
		{
			// A null list skips its kind, and so does an empty one. The mapper is fetched only
			// when its list is present. The output order follows the order of these blocks, and
			// within a block it follows the list order. Duplicate records are not merged, so each
			// one yields its own condition.
			if (dto.UserUnlockConditions != null)
			{
				// The mapper is resolved once per list, not once per record, and all records of
				// that kind reuse it.
				UserUnlockConditionMapper conditionMapper = MapperFactory.Get<UserUnlockConditionMapper>();
				foreach (UserUnlockConditionDto unlockCondition in dto.UserUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.GoalUnlockConditions != null)
			{
				GoalUnlockConditionMapper conditionMapper2 = MapperFactory.Get<GoalUnlockConditionMapper>();
				foreach (GoalUnlockConditionDto unlockCondition2 in dto.GoalUnlockConditions)
				{
					yield return conditionMapper2.Map(unlockCondition2);
				}
			}
			if (dto.StatsUnlockConditions != null)
			{
				UserStatsUnlockConditionMapper conditionMapper3 = MapperFactory.Get<UserStatsUnlockConditionMapper>();
				foreach (UserStatsUnlockConditionDto unlockCondition3 in dto.StatsUnlockConditions)
				{
					yield return conditionMapper3.Map(unlockCondition3);
				}
			}
			if (dto.DateUnlockConditions != null)
			{
				DateUnlockConditionMapper conditionMapper4 = MapperFactory.Get<DateUnlockConditionMapper>();
				foreach (DateUnlockConditionDto unlockCondition4 in dto.DateUnlockConditions)
				{
					yield return conditionMapper4.Map(unlockCondition4);
				}
			}
			if (dto.PlacedItemUnlockConditions != null)
			{
				PlacedItemUnlockConditionMapper conditionMapper5 = MapperFactory.Get<PlacedItemUnlockConditionMapper>();
				foreach (PlacedItemUnlockConditionDto unlockCondition5 in dto.PlacedItemUnlockConditions)
				{
					yield return conditionMapper5.Map(unlockCondition5);
				}
			}
			if (dto.RackedItemUnlockConditions != null)
			{
				RackedItemUnlockConditionMapper conditionMapper6 = MapperFactory.Get<RackedItemUnlockConditionMapper>();
				foreach (RackedItemUnlockConditionDto unlockCondition6 in dto.RackedItemUnlockConditions)
				{
					yield return conditionMapper6.Map(unlockCondition6);
				}
			}
			if (dto.StockedItemUnlockConditions != null)
			{
				StockedItemUnlockConditionMapper conditionMapper7 = MapperFactory.Get<StockedItemUnlockConditionMapper>();
				foreach (StockedItemUnlockConditionDto unlockCondition7 in dto.StockedItemUnlockConditions)
				{
					yield return conditionMapper7.Map(unlockCondition7);
				}
			}
			if (dto.StockCapacityUnlockConditions != null)
			{
				StockCapacityUnlockConditionMapper conditionMapper8 = MapperFactory.Get<StockCapacityUnlockConditionMapper>();
				foreach (StockCapacityUnlockConditionDto unlockCondition8 in dto.StockCapacityUnlockConditions)
				{
					yield return conditionMapper8.Map(unlockCondition8);
				}
			}
			if (dto.CounterUnlockConditions != null)
			{
				CounterUnlockConditionMapper conditionMapper9 = MapperFactory.Get<CounterUnlockConditionMapper>();
				foreach (CounterUnlockConditionDto unlockCondition9 in dto.CounterUnlockConditions)
				{
					yield return conditionMapper9.Map(unlockCondition9);
				}
			}
			if (dto.StateUnlockConditions != null)
			{
				StateUnlockConditionMapper conditionMapper10 = MapperFactory.Get<StateUnlockConditionMapper>();
				foreach (StateUnlockConditionDto unlockCondition10 in dto.StateUnlockConditions)
				{
					yield return conditionMapper10.Map(unlockCondition10);
				}
			}
			if (dto.StateCounterUnlockConditions != null)
			{
				StateCounterUnlockConditionMapper conditionMapper11 = MapperFactory.Get<StateCounterUnlockConditionMapper>();
				foreach (StateCounterUnlockConditionDto unlockCondition11 in dto.StateCounterUnlockConditions)
				{
					yield return conditionMapper11.Map(unlockCondition11);
				}
			}
			if (dto.TimeMachineUnlockConditions != null)
			{
				TimeMachineUnlockConditionMapper conditionMapper12 = MapperFactory.Get<TimeMachineUnlockConditionMapper>();
				foreach (TimeMachineUnlockConditionDto unlockCondition12 in dto.TimeMachineUnlockConditions)
				{
					yield return conditionMapper12.Map(unlockCondition12);
				}
			}
			// Nested records go through their own mapper. Any recursion into further
			// multiple-condition records happens there, so it also happens lazily, during
			// enumeration.
			if (dto.NestedUnlockConditions != null)
			{
				NestedUnlockConditionMapper conditionMapper13 = MapperFactory.Get<NestedUnlockConditionMapper>();
				foreach (NestedUnlockConditionDto unlockCondition13 in dto.NestedUnlockConditions)
				{
					yield return conditionMapper13.Map(unlockCondition13);
				}
			}
			if (dto.DepotCapacityUnlockConditions != null)
			{
				DepotCapacityUnlockConditionMapper conditionMapper14 = MapperFactory.Get<DepotCapacityUnlockConditionMapper>();
				foreach (DepotCapacityUnlockConditionDto unlockCondition14 in dto.DepotCapacityUnlockConditions)
				{
					yield return conditionMapper14.Map(unlockCondition14);
				}
			}
			if (dto.EnvironmentUnlockConditions != null)
			{
				EnvironmentUnlockConditionMapper conditionMapper15 = MapperFactory.Get<EnvironmentUnlockConditionMapper>();
				foreach (EnvironmentUnlockConditionDto unlockCondition15 in dto.EnvironmentUnlockConditions)
				{
					yield return conditionMapper15.Map(unlockCondition15);
				}
			}
			// Each kind is mapped independently. Combining the yielded conditions is left to
			// whatever consumes this sequence.
			if (dto.EarlyUnlockConditions != null)
			{
				EarlyUnlockConditionMapper conditionMapper16 = MapperFactory.Get<EarlyUnlockConditionMapper>();
				foreach (EarlyUnlockConditionDto unlockCondition16 in dto.EarlyUnlockConditions)
				{
					yield return conditionMapper16.Map(unlockCondition16);
				}
			}
			if (dto.SwitchUnlockConditions != null)
			{
				SwitchUnlockConditionMapper conditionMapper17 = MapperFactory.Get<SwitchUnlockConditionMapper>();
				foreach (SwitchUnlockConditionDto unlockCondition17 in dto.SwitchUnlockConditions)
				{
					yield return conditionMapper17.Map(unlockCondition17);
				}
			}
			if (dto.FunctionUnlockConditions != null)
			{
				FunctionUnlockConditionMapper conditionMapper18 = MapperFactory.Get<FunctionUnlockConditionMapper>();
				foreach (FunctionUnlockConditionDto unlockCondition18 in dto.FunctionUnlockConditions)
				{
					yield return conditionMapper18.Map(unlockCondition18);
				}
			}
			if (dto.UserControlGroupUnlockConditions != null)
			{
				UserControlGroupUnlockConditionMapper conditionMapper19 = MapperFactory.Get<UserControlGroupUnlockConditionMapper>();
				foreach (UserControlGroupUnlockConditionDto unlockCondition19 in dto.UserControlGroupUnlockConditions)
				{
					yield return conditionMapper19.Map(unlockCondition19);
				}
			}
			if (dto.OwnedUnlockConditions != null)
			{
				OwnedUnlockConditionMapper conditionMapper20 = MapperFactory.Get<OwnedUnlockConditionMapper>();
				foreach (OwnedUnlockConditionDto unlockCondition20 in dto.OwnedUnlockConditions)
				{
					yield return conditionMapper20.Map(unlockCondition20);
				}
			}
			// From here on, the blocks handle game-specific kinds such as world, event, popup and
			// defense conditions. They follow the same pattern: a null list is skipped and each
			// record is yielded in order.
			if (dto.WorldUnlockConditions != null)
			{
				WorldUnlockConditionMapper mapper = MapperFactory.Get<WorldUnlockConditionMapper>();
				foreach (WorldUnlockConditionDto condition in dto.WorldUnlockConditions)
				{
					yield return mapper.Map(condition);
				}
			}
			if (dto.BasicEventUnlockConditions != null)
			{
				BasicEventUnlockConditionMapper mapper2 = MapperFactory.Get<BasicEventUnlockConditionMapper>();
				foreach (BasicEventUnlockConditionDto condition2 in dto.BasicEventUnlockConditions)
				{
					yield return mapper2.Map(condition2);
				}
			}
			if (dto.NoPopupsUnlockConditions != null)
			{
				NoPopupsUnlockConditionMapper mapper3 = MapperFactory.Get<NoPopupsUnlockConditionMapper>();
				foreach (NoPopupsUnlockConditionDto condition3 in dto.NoPopupsUnlockConditions)
				{
					yield return mapper3.Map(condition3);
				}
			}
			if (dto.EmptyDefenseUnlockConditions != null)
			{
				EmptyDefenseUnlockConditionMapper mapper4 = MapperFactory.Get<EmptyDefenseUnlockConditionMapper>();
				foreach (EmptyDefenseUnlockConditionDto condition4 in dto.EmptyDefenseUnlockConditions)
				{
					yield return mapper4.Map(condition4);
				}
			}
			if (dto.DuplicateDefenseUnlockConditions != null)
			{
				DuplicateDefenseUnlockConditionMapper mapper5 = MapperFactory.Get<DuplicateDefenseUnlockConditionMapper>();
				foreach (DuplicateDefenseUnlockConditionDto condition5 in dto.DuplicateDefenseUnlockConditions)
				{
					yield return mapper5.Map(condition5);
				}
			}
			if (dto.LocalDateUnlockConditions != null)
			{
				LocalDateUnlockConditionMapper conditionMapper21 = MapperFactory.Get<LocalDateUnlockConditionMapper>();
				foreach (LocalDateUnlockConditionDto unlockCondition21 in dto.LocalDateUnlockConditions)
				{
					yield return conditionMapper21.Map(unlockCondition21);
				}
			}
			if (dto.FlagUnlockConditions != null)
			{
				FlagUnlockConditionMapper conditionMapper22 = MapperFactory.Get<FlagUnlockConditionMapper>();
				foreach (FlagUnlockConditionDto unlockCondition22 in dto.FlagUnlockConditions)
				{
					yield return conditionMapper22.Map(unlockCondition22);
				}
			}
			if (dto.LocalDateUnlockConditions != null)
			{
				LocalDateUnlockConditionMapper conditionMapper23 = MapperFactory.Get<LocalDateUnlockConditionMapper>();
				foreach (LocalDateUnlockConditionDto unlockCondition23 in dto.LocalDateUnlockConditions)
				{
					yield return conditionMapper23.Map(unlockCondition23);
				}
			}
			// Device and user-preference conditions are mapped here in the same way as the others.
			// Whether they are met is decided by the condition objects when they are checked, not
			// during mapping.
			if (dto.DeviceUnlockConditions != null)
			{
				DeviceUnlockConditionMapper conditionMapper24 = MapperFactory.Get<DeviceUnlockConditionMapper>();
				foreach (DeviceUnlockConditionDto unlockCondition24 in dto.DeviceUnlockConditions)
				{
					yield return conditionMapper24.Map(unlockCondition24);
				}
			}
			if (dto.UserPrefsUnlockConditions != null)
			{
				UserPrefsUnlockConditionMapper conditionMapper25 = MapperFactory.Get<UserPrefsUnlockConditionMapper>();
				foreach (UserPrefsUnlockConditionDto unlockCondition25 in dto.UserPrefsUnlockConditions)
				{
					yield return conditionMapper25.Map(unlockCondition25);
				}
			}
		}
	}
}
