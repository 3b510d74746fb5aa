/*
 * Builds GoalSettings from the goal configuration, mapping each goal in its listed order.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Settings.Parsers.Dtos.Goals;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Goals;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Turns the goal configuration into GoalSettings, the goals in their order.
	/// </summary>
	public class GoalSettingsParser : BaseSettingsParser<GoalConfigDto>
	{
		public GoalSettingsParser(string path) : base(path)
		{
		}

		/// <summary>
		/// As an iterator, none of this runs until the caller first advances the enumerator; it
		/// then yields one settings object. TotalObjects is set before the loop and NumObjects
		/// rises once per goal. With no goals neither is touched and the settings get an empty
		/// list.
		/// </summary>
		protected override IEnumerator Map(GoalConfigDto config, ParserContext context)
		{
			var mapper = MapperFactory.Get<GoalDefinitionMapper>();
			var goals = new List<GoalDefinition>();
			if (config.Goals != null)
			{
				TotalObjects = config.Goals.Count;
				foreach (GoalDefinitionDto dto in config.Goals)
				{
					goals.Add(mapper.Map(dto));
					NumObjects++;
				}
			}
			yield return new GoalSettings(goals);
		}
	}
}
