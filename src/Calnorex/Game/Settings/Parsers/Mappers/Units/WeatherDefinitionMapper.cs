/*
 * Builds a WeatherDefinition by pairing the DTO's skills with the weather view stored in
 * CombatViewSettings under the same code. Each skill is mapped with that view's stats, the weather
 * code and the skill type table. The view settings therefore have to be loaded before this runs.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {

	public class WeatherDefinitionMapper : IMapper, IMapper<WeatherDefinition,WeatherDefinitionDto,CombatViewSettings,Dictionary<string,SkillType>>
	{
        public WeatherDefinition Map(WeatherDefinitionDto source, CombatViewSettings combatViewSettings, Dictionary<string,SkillType> skillTypes)
        {
            // GetWeatherViewDefinition throws when no view exists for the code, so a weather with
            // no view fails here before any skill is mapped.
            WeatherViewDefinition weatherDefinition = combatViewSettings.GetWeatherViewDefinition(source.Code);

            var skillMapper = MapperFactory.Get<SkillDefinitionMapper>();
            List<SkillDefinition> skills = new List<SkillDefinition>();
            foreach (var skill in source.Skills)
            {
                try
                {
                    SkillDefinition s = skillMapper.Map(source.Code, skill, weatherDefinition.StatsDefition, combatViewSettings, skillTypes);
                    skills.Add(s);
                }
                catch (Exception ex)
                {
                    // Any skill failure is rethrown with the skill name in front of the original
                    // message. Only the message text is carried over, not the inner exception or
                    // its type.
                    throw new Exception("WeatherDefinition Skill " + skill.Name + ". " + ex.Message);
                }
            }


            return new WeatherDefinition(
                source.Code,
                skills,
                weatherDefinition);
        }
    }
}
