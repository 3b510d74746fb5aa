/*
 * Pairs a weather code with the view stats used to display it.
 */
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class WeatherViewDefinition
    {
        public WeatherViewDefinition(int code, CombatStatsViewDefinition statsDefition)
        {
            Code = code;
            StatsDefition = statsDefition;
        }

        public int Code { get; private set; }

        public CombatStatsViewDefinition StatsDefition { get; private set; }
    }
}
