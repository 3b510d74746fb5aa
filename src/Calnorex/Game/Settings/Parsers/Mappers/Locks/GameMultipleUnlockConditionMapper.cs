/*
 * Flattens a MultipleUnlockConditionDto, which holds a separate list for each kind of unlock
 * condition, into one lazy sequence of IUnlockCondition objects. The lists are visited in a fixed
 * order. A null list is skipped. For a non-null list, the matching mapper is fetched from
 * MapperFactory and applied to each entry in turn. The no-popups and owned mappers it fetches are
 * defined in this same namespace, and their behaviour directly shapes what those groups yield.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
	public class GameMultipleUnlockConditionMapper : MultipleUnlockConditionMapper
	{
		/// <summary>
		/// Overrides the base Map without calling it, so only the lists checked below become
		/// conditions. Map is an iterator: calling it only builds the sequence, and no mapper is
		/// fetched or run until the caller enumerates the result. Enumerating twice repeats every
		/// factory lookup and mapping call, so a caller that needs the conditions more than once
		/// should materialise them, for example with ToList. An exception from a mapper surfaces
		/// mid-enumeration, after earlier conditions have already been yielded.
		/// </summary>
		public override IEnumerable<IUnlockCondition> Map(MultipleUnlockConditionDto dto)
		{
			// Output order follows these blocks, not the order in the source data. With two user
			// conditions, one goal condition and every other list null, the sequence is user,
			// user, goal: three items in all. A null list contributes nothing. An empty list also
			// contributes nothing, but its mapper is still fetched.
			if (dto.UserUnlockConditions != null)
			{
				// The mapper is fetched once per group, just before its loop, and reused for every
				// entry in that group. It is fetched only when the list is non-null.
				UserUnlockConditionMapper conditionMapper = MapperFactory.Get<UserUnlockConditionMapper>();
				foreach (UserUnlockConditionDto unlockCondition in dto.UserUnlockConditions)
				{
					// yield return hands each condition to the caller as soon as it is mapped. A
					// consumer that stops early, such as First or Any, leaves later groups
					// unmapped and their mappers never fetched.
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.GoalUnlockConditions != null)
			{
				GoalUnlockConditionMapper conditionMapper = MapperFactory.Get<GoalUnlockConditionMapper>();
				foreach (GoalUnlockConditionDto unlockCondition in dto.GoalUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.StatsUnlockConditions != null)
			{
				UserStatsUnlockConditionMapper conditionMapper = MapperFactory.Get<UserStatsUnlockConditionMapper>();
				foreach (UserStatsUnlockConditionDto unlockCondition in dto.StatsUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.DateUnlockConditions != null)
			{
				DateUnlockConditionMapper conditionMapper = MapperFactory.Get<DateUnlockConditionMapper>();
				foreach (DateUnlockConditionDto unlockCondition in dto.DateUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.PlacedItemUnlockConditions != null)
			{
				PlacedItemUnlockConditionMapper conditionMapper = MapperFactory.Get<PlacedItemUnlockConditionMapper>();
				foreach (PlacedItemUnlockConditionDto unlockCondition in dto.PlacedItemUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.RackedItemUnlockConditions != null)
			{
				RackedItemUnlockConditionMapper conditionMapper = MapperFactory.Get<RackedItemUnlockConditionMapper>();
				foreach (RackedItemUnlockConditionDto unlockCondition in dto.RackedItemUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.StockedItemUnlockConditions != null)
			{
				StockedItemUnlockConditionMapper conditionMapper = MapperFactory.Get<StockedItemUnlockConditionMapper>();
				foreach (StockedItemUnlockConditionDto unlockCondition in dto.StockedItemUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.StockCapacityUnlockConditions != null)
			{
				StockCapacityUnlockConditionMapper conditionMapper = MapperFactory.Get<StockCapacityUnlockConditionMapper>();
				foreach (StockCapacityUnlockConditionDto unlockCondition in dto.StockCapacityUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.CounterUnlockConditions != null)
			{
				CounterUnlockConditionMapper conditionMapper = MapperFactory.Get<CounterUnlockConditionMapper>();
				foreach (CounterUnlockConditionDto unlockCondition in dto.CounterUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.StateUnlockConditions != null)
			{
				StateUnlockConditionMapper conditionMapper = MapperFactory.Get<StateUnlockConditionMapper>();
				foreach (StateUnlockConditionDto unlockCondition in dto.StateUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.StateCounterUnlockConditions != null)
			{
				StateCounterUnlockConditionMapper conditionMapper = MapperFactory.Get<StateCounterUnlockConditionMapper>();
				foreach (StateCounterUnlockConditionDto unlockCondition in dto.StateCounterUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.TimeMachineUnlockConditions != null)
			{
				TimeMachineUnlockConditionMapper conditionMapper = MapperFactory.Get<TimeMachineUnlockConditionMapper>();
				foreach (TimeMachineUnlockConditionDto unlockCondition in dto.TimeMachineUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.NestedUnlockConditions != null)
			{
				NestedUnlockConditionMapper conditionMapper = MapperFactory.Get<NestedUnlockConditionMapper>();
				foreach (NestedUnlockConditionDto unlockCondition in dto.NestedUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.DepotCapacityUnlockConditions != null)
			{
				DepotCapacityUnlockConditionMapper conditionMapper = MapperFactory.Get<DepotCapacityUnlockConditionMapper>();
				foreach (DepotCapacityUnlockConditionDto unlockCondition in dto.DepotCapacityUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.EnvironmentUnlockConditions != null)
			{
				EnvironmentUnlockConditionMapper conditionMapper = MapperFactory.Get<EnvironmentUnlockConditionMapper>();
				foreach (EnvironmentUnlockConditionDto unlockCondition in dto.EnvironmentUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.EarlyUnlockConditions != null)
			{
				EarlyUnlockConditionMapper conditionMapper = MapperFactory.Get<EarlyUnlockConditionMapper>();
				foreach (EarlyUnlockConditionDto unlockCondition in dto.EarlyUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.SwitchUnlockConditions != null)
			{
				SwitchUnlockConditionMapper conditionMapper = MapperFactory.Get<SwitchUnlockConditionMapper>();
				foreach (SwitchUnlockConditionDto unlockCondition in dto.SwitchUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.FunctionUnlockConditions != null)
			{
				FunctionUnlockConditionMapper conditionMapper = MapperFactory.Get<FunctionUnlockConditionMapper>();
				foreach (FunctionUnlockConditionDto unlockCondition in dto.FunctionUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.UserControlGroupUnlockConditions != null)
			{
				UserControlGroupUnlockConditionMapper conditionMapper = MapperFactory.Get<UserControlGroupUnlockConditionMapper>();
				foreach (UserControlGroupUnlockConditionDto unlockCondition in dto.UserControlGroupUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.OwnedUnlockConditions != null)
			{
				// OwnedUnlockConditionMapper parses each entry's codes and zone name. A bad zone
				// name in any entry throws here, while conditions from earlier groups have already
				// reached the caller.
				OwnedUnlockConditionMapper conditionMapper = MapperFactory.Get<OwnedUnlockConditionMapper>();
				foreach (OwnedUnlockConditionDto unlockCondition in dto.OwnedUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			// From here the local names change to mapper and condition, but each block follows the
			// same pattern: a null check, one factory lookup, then one mapped condition per entry.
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
				BasicEventUnlockConditionMapper mapper = MapperFactory.Get<BasicEventUnlockConditionMapper>();
				foreach (BasicEventUnlockConditionDto condition in dto.BasicEventUnlockConditions)
				{
					yield return mapper.Map(condition);
				}
			}
			if (dto.NoPopupsUnlockConditions != null)
			{
				// NoPopupsUnlockConditionMapper reads nothing from the entry. This group therefore
				// yields one fresh, parameterless condition per list entry, whatever the entry
				// holds.
				NoPopupsUnlockConditionMapper mapper = MapperFactory.Get<NoPopupsUnlockConditionMapper>();
				foreach (NoPopupsUnlockConditionDto condition in dto.NoPopupsUnlockConditions)
				{
					yield return mapper.Map(condition);
				}
			}
			if (dto.EmptyDefenseUnlockConditions != null)
			{
				EmptyDefenseUnlockConditionMapper mapper = MapperFactory.Get<EmptyDefenseUnlockConditionMapper>();
				foreach (EmptyDefenseUnlockConditionDto condition in dto.EmptyDefenseUnlockConditions)
				{
					yield return mapper.Map(condition);
				}
			}
			if (dto.DuplicateDefenseUnlockConditions != null)
			{
				DuplicateDefenseUnlockConditionMapper mapper = MapperFactory.Get<DuplicateDefenseUnlockConditionMapper>();
				foreach (DuplicateDefenseUnlockConditionDto condition in dto.DuplicateDefenseUnlockConditions)
				{
					yield return mapper.Map(condition);
				}
			}
			if (dto.LocalDateUnlockConditions != null)
			{
				LocalDateUnlockConditionMapper conditionMapper = MapperFactory.Get<LocalDateUnlockConditionMapper>();
				foreach (LocalDateUnlockConditionDto unlockCondition in dto.LocalDateUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.FlagUnlockConditions != null)
			{
				FlagUnlockConditionMapper conditionMapper = MapperFactory.Get<FlagUnlockConditionMapper>();
				foreach (FlagUnlockConditionDto unlockCondition in dto.FlagUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.LocalDateUnlockConditions != null)
			{
				LocalDateUnlockConditionMapper conditionMapper = MapperFactory.Get<LocalDateUnlockConditionMapper>();
				foreach (LocalDateUnlockConditionDto unlockCondition in dto.LocalDateUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			if (dto.DeviceUnlockConditions != null)
			{
				DeviceUnlockConditionMapper conditionMapper = MapperFactory.Get<DeviceUnlockConditionMapper>();
				foreach (DeviceUnlockConditionDto unlockCondition in dto.DeviceUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
			// UserPrefs is the last group, so its conditions always come at the end of the
			// sequence, after every other non-null group has been fully mapped.
			if (dto.UserPrefsUnlockConditions != null)
			{
				UserPrefsUnlockConditionMapper conditionMapper = MapperFactory.Get<UserPrefsUnlockConditionMapper>();
				foreach (UserPrefsUnlockConditionDto unlockCondition in dto.UserPrefsUnlockConditions)
				{
					yield return conditionMapper.Map(unlockCondition);
				}
			}
		}
	}
}
