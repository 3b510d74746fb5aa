/*
 * Builds a GoalDefinition from a goal DTO. Its expiration date, lock and reward go through their
 * shared mappers, and its categories become a set. Its tasks are mapped in order by MapTask, which
 * adds each task's matcher rules and optional buyable.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Goals;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Settings.Parsers.Mappers.Commerce;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Goals
{
	using Calnorex.Commons.Models.Goals.Definitions;

	/// <summary>
	/// Maps a goal of the goal settings with its lock, reward and tasks.
	/// </summary>
	public class GoalDefinitionMapper : IMapper<GoalDefinition, GoalDefinitionDto>
	{
		public GoalDefinition Map (GoalDefinitionDto dto)
		{
			var tasks = new List<TaskDefinition> ();
			// A goal without a task list gets no tasks.
			if (dto.Tasks != null) {
				foreach (TaskDefinitionDto task in dto.Tasks) {
					tasks.Add (MapTask (task));
				}
			}
			// The expiration date, lock and reward are handed to their mappers even when missing;
			// what a null gives is up to those mappers.
			return new GoalDefinition (dto.Code, dto.Name, MapperFactory.Get<DateTimeMapper> ().Map (dto.ExpirationDate), dto.Collectable, dto.Visible,
				CsvHelper.GetStringsSet (dto.Categories), MapperFactory.Get<LockMapper> ().Map (dto.Lock), MapperFactory.Get<RewardMapper> ().Map (dto.Reward), tasks);
		}

		private static TaskDefinition MapTask (TaskDefinitionDto dto)
		{
			var rules = new List<EventRuleDefinition> ();
			if (dto.Matcher != null && dto.Matcher.Rules != null) {
				foreach (RuleDto rule in dto.Matcher.Rules) {
					rules.Add (new EventRuleDefinition (rule.Key, rule.Operator, CsvHelper.GetStrings (rule.Values)));
				}
			}
			// A task without a buyable gets null here, not an empty Buyable.
			var buyable = dto.Buyable != null ? MapperFactory.Get<BuyableMapper> ().Map (dto.Buyable) : null;
			return new TaskDefinition (dto.Code, dto.Name, dto.Action, dto.CountName, dto.Retroactive, dto.Amount, buyable, rules);
		}
	}
}
