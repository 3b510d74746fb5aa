using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Tutorials.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tutorials;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Turns the tutorial configuration into TutorialSettings, by tutorial name. A tutorial with
	/// no priority has priority 0; with no ignorable flag it is not ignorable.
	/// </summary>
	public class TutorialSettingsParser : BaseSettingsParser<TutorialsConfigDto>
	{
		public TutorialSettingsParser(string path) : base(path)
		{
		}

		protected override IEnumerator Map(TutorialsConfigDto config, ParserContext context)
		{
			var lockMapper = MapperFactory.Get<LockMapper>();
			var definitions = new Dictionary<string, TutorialDefinition>();
			foreach (TutorialDefinitionDto dto in config.Tutorials ?? new List<TutorialDefinitionDto>())
			{
				definitions.Add(dto.Name, new TutorialDefinition(dto.Name, dto.TaskName, dto.Priority ?? 0, dto.Ignorable ?? false, lockMapper.Map(dto.Lock)));
			}
			yield return new TutorialSettings(definitions);
		}
	}
}
