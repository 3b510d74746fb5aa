using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using TeamDefinition = Calnorex.Game.Models.Units.Definitions.TeamDefinition;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatTeamSettingsParser : BaseSettingsParser<TeamConfigDto>
    {
        public CombatTeamSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Builds team definitions straight from the DTOs, with no mapper stack involved.
        /// </summary>
        protected override IEnumerator Map(TeamConfigDto config, ParserContext context)
        {
            var teams = new List<TeamDefinition>();

            foreach (TeamDto team in config.Teams)
            {
                var waves = new Dictionary<int, TeamWaveDefinition>();

                foreach (TeamWaveDto wave in team.Wave)
                {
                    var units = new List<TeamUnitDefinition>();

                    foreach (TeamUnitDto unit in wave.Units)
                    {
                        var unitDefinition = new TeamUnitDefinition()
                        {
                            UnitCode = unit.UnitCode,
                            Pos = unit.Pos,
                            Modifier = unit.ModifierCode
                        };

                        units.Add(unitDefinition);
                    }

                    var waveDefinition = new TeamWaveDefinition()
                    {
                        Units = units
                    };

                    // Waves are keyed by WaveIndex; a repeated index keeps the last wave. Gaps are
                    // allowed, since this is a dictionary and not a list.
                    waves[wave.WaveIndex] = waveDefinition;
                }

                var teamDefinition = new TeamDefinition()
                {
                    Code = team.Code,
                    TeamDataCode = team.TeamDataCode,
                    Waves = waves,
                    ItemCode = team.ItemCode,
                    TriggerCode = team.TriggerCode,
                    Color = team.Color
                };

                teams.Add(teamDefinition);

                // Yields once per team, which spreads a large team file across frames.
                yield return null;
            }

            // Assigned only after every team has been built.
            context.definitions.Teams = teams;
        }
    }
}
