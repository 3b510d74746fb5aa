/*
 * Maps every typed list of unlock condition DTOs into a single lazy sequence of IUnlockCondition.
 * Each list is handled by its own mapper from MapperFactory, and a null list is skipped. Because
 * the method is an iterator, nothing runs when Map is called; all mapping happens during
 * enumeration. Conditions come out grouped by type in this fixed order, each group keeping its
 * list order. A child mapper that throws stops the sequence part-way, after the earlier conditions
 * have already been handed to the caller.
 */
using System.Collections.Generic;

using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class MultipleUnlockConditionMapper : IMapper<IEnumerable<IUnlockCondition>,MultipleUnlockConditionDto>
	{
		public virtual IEnumerable<IUnlockCondition> Map (MultipleUnlockConditionDto dto)
		{
			// User conditions come first in the sequence; moving a block changes the order in
			// which a caller receives conditions.
			if (dto.UserUnlockConditions != null) {
				// Each child mapper is fetched only when its list is non-null. An empty list still
				// fetches it but yields nothing.
				var conditionMapper = MapperFactory.Get<UserUnlockConditionMapper> ();
				foreach (UserUnlockConditionDto unlockCondition in dto.UserUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// Goal entries without a State are yielded as conditions accepting only the Completed
			// state.
			if (dto.GoalUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<GoalUnlockConditionMapper> ();
				foreach (GoalUnlockConditionDto unlockCondition in dto.GoalUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.StatsUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<UserStatsUnlockConditionMapper> ();
				foreach (UserStatsUnlockConditionDto unlockCondition in dto.StatsUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// A date entry with neither bound throws here, mid-enumeration, after the user, goal
			// and stats conditions have already been yielded.
			if (dto.DateUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<DateUnlockConditionMapper> ();
				foreach (DateUnlockConditionDto unlockCondition in dto.DateUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.PlacedItemUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<PlacedItemUnlockConditionMapper> ();
				foreach (PlacedItemUnlockConditionDto unlockCondition in dto.PlacedItemUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.RackedItemUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<RackedItemUnlockConditionMapper> ();
				foreach (RackedItemUnlockConditionDto unlockCondition in dto.RackedItemUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.StockedItemUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<StockedItemUnlockConditionMapper> ();
				foreach (StockedItemUnlockConditionDto unlockCondition in dto.StockedItemUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.StockCapacityUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<StockCapacityUnlockConditionMapper> ();
				foreach (StockCapacityUnlockConditionDto unlockCondition in dto.StockCapacityUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// A counter entry carrying a Function yields a function-based counter condition, and
			// its Quantity is ignored.
			if (dto.CounterUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<CounterUnlockConditionMapper> ();
				foreach (CounterUnlockConditionDto unlockCondition in dto.CounterUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.StateUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<StateUnlockConditionMapper> ();
				foreach (StateUnlockConditionDto unlockCondition in dto.StateUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.StateCounterUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<StateCounterUnlockConditionMapper> ();
				foreach (StateCounterUnlockConditionDto unlockCondition in dto.StateCounterUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.TimeMachineUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<TimeMachineUnlockConditionMapper> ();
				foreach (TimeMachineUnlockConditionDto unlockCondition in dto.TimeMachineUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}
			
			// Nested entries are passed whole to NestedUnlockConditionMapper, which receives each
			// NestedUnlockConditionDto as it stands.
			if (dto.NestedUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<NestedUnlockConditionMapper> ();
				foreach (NestedUnlockConditionDto unlockCondition in dto.NestedUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}
			
			// Depot entries have their tags and capacity type lower-cased by their mapper, and a
			// missing capacity type throws during enumeration.
			if (dto.DepotCapacityUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<DepotCapacityUnlockConditionMapper> ();
				foreach (DepotCapacityUnlockConditionDto unlockCondition in dto.DepotCapacityUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.EnvironmentUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<EnvironmentUnlockConditionMapper> ();
				foreach (EnvironmentUnlockConditionDto unlockCondition in dto.EnvironmentUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// Mapping an early condition registers a lock in the shared lock settings as a side
			// effect. When LockMapper is enumerating this sequence, that registration happens in
			// the middle of building the outer lock.
			if (dto.EarlyUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<EarlyUnlockConditionMapper> ();
				foreach (EarlyUnlockConditionDto unlockCondition in dto.EarlyUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.SwitchUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<SwitchUnlockConditionMapper> ();
				foreach (SwitchUnlockConditionDto unlockCondition in dto.SwitchUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// Function entries always require a Function, unlike counter and depot entries, where
			// it is optional.
			if (dto.FunctionUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<FunctionUnlockConditionMapper> ();
				foreach (FunctionUnlockConditionDto unlockCondition in dto.FunctionUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			if (dto.UserControlGroupUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<UserControlGroupUnlockConditionMapper> ();
				foreach (UserControlGroupUnlockConditionDto unlockCondition in dto.UserControlGroupUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}
			
			if (dto.FlagUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<FlagUnlockConditionMapper> ();
				foreach (FlagUnlockConditionDto unlockCondition in dto.FlagUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// Local-date entries parse day names case-insensitively, and an unknown name throws at
			// this point in the sequence.
			if (dto.LocalDateUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<LocalDateUnlockConditionMapper> ();
				foreach (LocalDateUnlockConditionDto unlockCondition in dto.LocalDateUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// Device entries are passed through without checks, so whatever values the DTO holds
			// reach the condition.
			if (dto.DeviceUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<DeviceUnlockConditionMapper>();
				foreach (DeviceUnlockConditionDto unlockCondition in dto.DeviceUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}

			// User preference conditions are yielded last; iteration ends after this block.
			if (dto.UserPrefsUnlockConditions != null) {
				var conditionMapper = MapperFactory.Get<UserPrefsUnlockConditionMapper>();
				foreach (UserPrefsUnlockConditionDto unlockCondition in dto.UserPrefsUnlockConditions) {
					yield return conditionMapper.Map (unlockCondition);
				}
			}
		}
	}
}
