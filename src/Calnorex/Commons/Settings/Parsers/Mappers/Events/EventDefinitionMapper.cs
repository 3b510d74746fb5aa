/*
 * Builds an EventDefinition from an event DTO, with its matcher rules and its actions. Each rule's
 * values are split by CsvHelper.GetStrings, and each action's data entries are gathered into a
 * dictionary. A missing matcher, rule list, action list or data list gives an empty collection
 * rather than null.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Actions;
using Calnorex.Commons.Settings.Parsers.Dtos.Events;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Events
{
	/// <summary>
	/// Maps an event of the event settings with its rules and actions.
	/// </summary>
	public class EventDefinitionMapper : IMapper<EventDefinition, EventDefinitionDto>
	{
		/// <summary>
		/// The events need nothing of the load's context.
		/// </summary>
		public EventDefinitionMapper (ParserContext context)
		{
		}

		public EventDefinition Map (EventDefinitionDto dto)
		{
			var rules = new List<EventRuleDefinition> ();
			if (dto.Matcher != null && dto.Matcher.Rules != null) {
				foreach (RuleDto rule in dto.Matcher.Rules) {
					rules.Add (new EventRuleDefinition (rule.Key, rule.Operator, CsvHelper.GetStrings (rule.Values)));
				}
			}
			var actions = new List<ActionDefinition> ();
			if (dto.Actions != null) {
				foreach (ActionDefinitionDto action in dto.Actions) {
					var data = new Dictionary<string, string> ();
					if (action.Data != null) {
						foreach (ActionDataDto entry in action.Data) {
							// A repeated key keeps the last value.
							data[entry.Key] = entry.Value;
						}
					}
					actions.Add (new ActionDefinition (action.Id, action.Type, action.Name, action.Category, action.Action, action.Label, action.Value, action.Sample, data));
				}
			}
			// Rules and actions keep the order they have in the DTO.
			return new EventDefinition (dto.Name, dto.Source, rules, actions);
		}
	}
}
