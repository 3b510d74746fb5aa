/*
 * Pairs a weather code with the skills it applies and its view definition. The skill list is
 * stored by reference and is not copied.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class WeatherDefinition
    {
        public WeatherDefinition(int code, List<SkillDefinition> skills, WeatherViewDefinition viewDefinition)
        {
            Code = code;
            this.Skills = skills;
            ViewDefinition = viewDefinition;
        }

        public int Code { get; private set; }

        public List<SkillDefinition> Skills { get; private set; }

        public WeatherViewDefinition ViewDefinition { get; private set; }
    }
}
