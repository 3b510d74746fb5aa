/*
 * Copies the team config DTO into team definitions one team at a time, yielding after each team so
 * the work advances one step per team. Each unit's slot, code and level are copied as they stand,
 * with no lookup here, and TeamSettings is set only after the last team.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Units;
using TeamDefinition = Calnorex.Game.Models.Units.Definitions.TeamDefinition;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatTeamSettingsParser : BaseSettingsParser<TeamConfigDto>
    {
        public CombatTeamSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(TeamConfigDto config, ParserContext context)
        {
            var teams = new List<TeamDefinition>();

            foreach (TeamDto team in config.Teams)
            {
                var waves = new Dictionary<int, TeamWaveDefinition>();

                // Waves are indexed 0, 1, 2… in file order.
                foreach (TeamWaveDto wave in team.Waves)
                {
                    var units = new List<TeamUnitDefinition>();

                    foreach (TeamUnitDto unit in wave.Units)
                    {
                        units.Add(new TeamUnitDefinition(unit.Slot, unit.Code, unit.Level));
                    }

                    // Reading Count before the insert makes the key and the wave's own index the
                    // same number.
                    waves[waves.Count] = new TeamWaveDefinition(waves.Count, units);
                }

                teams.Add(new TeamDefinition(team.Name, waves));

                yield return null;
            }

            context.Settings = new TeamSettings(teams);
        }
    }
}
