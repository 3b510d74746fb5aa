/*
 * Builds a StatefulDefinition from an item's list of state DTOs in two passes. The first pass
 * creates every state and records it both by id and in list order. The second pass adds actions
 * and transitions, so a transition may point to a state listed after it. Locks go through
 * LockMapper, costs and rewards through MapCost and MapReward, and counters through MapCounters.
 * IsStateful should be checked first, because Map walks the list without a null check.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.States;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.States;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;

namespace Calnorex.Commons.Settings.Parsers.Mappers.States
{
	/// <summary>
	/// Maps the states of an item ("stateful"): each state with its actions and transitions, a
	/// transition's "time" (seconds in the state) and "date" becoming its conditions. The other
	/// attributes of an action or transition whose value is a number are the amounts it adds to
	/// the item's counters.
	/// </summary>
	public class StatefulDefinitionMapper : IMapper<StatefulDefinition, List<StateDto>>
	{
		public bool IsStateful (List<StateDto> states)
		{
			return states != null && states.Count > 0;
		}

		public StatefulDefinition Map (List<StateDto> dtos)
		{
			var states = new Dictionary<int, StatefulStateDefinition> ();
			var ordered = new List<IStatefulStateDefinition> ();
			foreach (StateDto dto in dtos) {
				// Keep is split on commas with empty entries dropped: "a,,b" gives "a" and "b",
				// while "a, b" gives "a" and " b" with the space kept. No keep gives null, not an
				// empty list.
				var keeps = dto.Keep != null ? new List<string> (dto.Keep.Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) : null;
				var state = new StatefulStateDefinition (dto.Id, dto.Name, dto.TransformTo, keeps);
				// A repeated state id throws ArgumentException from Dictionary.Add.
				states.Add (dto.Id, state);
				ordered.Add (state);
			}
			var lockMapper = MapperFactory.Get<LockMapper> ();
			foreach (StateDto dto in dtos) {
				StatefulStateDefinition state = states[dto.Id];
				if (dto.Actions != null) {
					foreach (StateActionDto action in dto.Actions) {
						state.AddAction (new StateActionDefinition (action.Type, action.Internal, action.TimeInSecs, lockMapper.Map (action.Lock),
							MapCost (action.Cost), MapReward (action.Reward), MapCounters (action.Counters)));
					}
				}
				if (dto.Transitions != null) {
					foreach (StateTransitionDto transition in dto.Transitions) {
						StatefulStateDefinition to;
						// A transition to an id that is not among the states throws, naming both
						// ids.
						if (!states.TryGetValue (transition.To, out to)) {
							throw new ArgumentException (string.Format ("Transition from state {0} to unknown state {1}", dto.Id, transition.To));
						}
						state.AddTransition (new TransitionDefinition (transition.Name, state, to, MapCondition (transition), transition.Retroactive,
							lockMapper.Map (transition.Lock), MapCost (transition.Cost), MapReward (transition.Reward), MapCounters (transition.Counters)));
					}
				}
			}
			return new StatefulDefinition (ordered);
		}

		protected CompositeAndTransitionCondition MapCondition (StateTransitionDto dto)
		{
			var conditions = new List<ITransitionCondition> ();
			// Neither, one or both conditions may apply; with neither, the composite holds an
			// empty list.
			if (dto.TimeInSecs.HasValue) {
				conditions.Add (new ElapsedTimeTransitionCondition (dto.TimeInSecs.Value));
			}
			DateTime? date = MapperFactory.Get<DateTimeMapper> ().Map (dto.Date);
			if (date.HasValue) {
				conditions.Add (new DateTransitionCondition (date.Value));
			}
			return new CompositeAndTransitionCondition (conditions);
		}

		protected StateCounters MapCounters (List<Calnorex.Commons.Xml.XmlAttribute> attributes)
		{
			var counters = new StateCounters ();
			if (attributes != null) {
				foreach (Calnorex.Commons.Xml.XmlAttribute attribute in attributes) {
					int amount;
					// Only numeric values count: "3" sets 3, "-2" sets -2, and "fast" is skipped.
					if (int.TryParse (attribute.Value, out amount)) {
						counters.SetValue (attribute.Name, amount);
					}
				}
			}
			return counters;
		}

		protected ITradeValue MapCost (Dtos.Trades.CostDto dto)
		{
			// A null DTO stays null here, while locks above are always passed to LockMapper.
			return dto != null ? MapperFactory.Get<CostMapper> ().Map (dto) : null;
		}

		protected ITradeValue MapReward (Dtos.Trades.RewardDto dto)
		{
			return dto != null ? MapperFactory.Get<RewardMapper> ().Map (dto) : null;
		}
	}
}
