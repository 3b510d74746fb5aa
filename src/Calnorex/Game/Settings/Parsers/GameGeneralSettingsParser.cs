using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Dtos;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using Calnorex.Commons.Settings.Parsers.Dtos.Timers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Stats;
using Calnorex.Commons.Settings.Parsers.Mappers.Timers;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Settings.DailyBonuses;
using Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses;
using Calnorex.Game.Settings.Parsers.Mappers.DailyBonuses;

namespace Calnorex.Game.Settings.Parsers
{
    /// <summary>
    /// Maps the general config into the speed-up, stat and daily bonus grid settings, in that
    /// order.
    /// </summary>
    public class GameGeneralSettingsParser : GeneralSettingsParser
    {
        public GameGeneralSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Each mapper leaves its result on the context stack, so every yield must be followed by a
        /// Pop before the next Map call. A kind of stat that the file has none of is left out.
        /// </summary>
        protected override IEnumerator Map(GeneralConfigDto config, ParserContext context)
        {
            var speedUps = new Dictionary<string, SpeedUpDefinition>();
            var speedUpMapper = new SpeedUpMapper(context.Log);
            foreach (var speedUp in config.SpeedUpCosts)
            {
                yield return speedUpMapper.Map(speedUp);
                // Add throws on a duplicate code, so each speed-up code must be unique.
                speedUps.Add(speedUp.Code, (SpeedUpDefinition)context.Pop());
            }
            context.Settings = new SpeedUpSettings(speedUps);

            // All four stat kinds share one table keyed by unit, so a unit repeated across kinds
            // throws.
            var stats = new Dictionary<IStatUnit, IStatDefinition>();
            var simpleStatMapper = new SimpleStatMapper(context.Log);
            foreach (var stat in config.Stats.SimpleStats ?? new List<SimpleStatDto>())
            {
                yield return simpleStatMapper.Map(stat);
                var statDefinition = (SimpleStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var leveledStatMapper = new LeveledStatMapper(context.Log);
            foreach (var stat in config.Stats.LeveledStats ?? new List<LeveledStatDto>())
            {
                yield return leveledStatMapper.Map(stat);
                var statDefinition = (LeveledStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var timeBaseStatMapper = new TimeBasedStatMapper(context.Log);
            foreach (var stat in config.Stats.TimeBasedStats ?? new List<TimeBasedStatDto>())
            {
                yield return timeBaseStatMapper.Map(stat);
                var statDefinition = (TimeBasedStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var dailyBonusStatMapper = new DailyBonusStatMapper(context.Log);
            foreach (var stat in config.Stats.DailyBonusStats ?? new List<DailyBonusStatDto>())
            {
                yield return dailyBonusStatMapper.Map(stat);
                var statDefinition = (DailyBonusStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }
            // The stat settings are added only after all four stat kinds are mapped.
            context.Settings = new StatSettings(stats);

            var dailyBonusGrids = new Dictionary<int, DailyBonusGridDefinition>();
            var dailyBonusGridDefinitionMapper = MapperFactory.Get<DailyBonusGridDefinitionMapper>();

            // Throws if the daily bonus grids are missing; grids are keyed by Id, which must be
            // unique.
            foreach (var gridDto in config.DailyBonusGrids)
            {
                yield return dailyBonusGridDefinitionMapper.Map(gridDto);
                var mapGridDefinition = (DailyBonusGridDefinition)context.Pop();
                dailyBonusGrids.Add(mapGridDefinition.Id, mapGridDefinition);
            }
            context.Settings = new DailyBonusSettings(dailyBonusGrids);
        }
    }
}
