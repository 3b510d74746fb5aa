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
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Settings.DailyBonuses;
using Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses;
using Calnorex.Game.Settings.Parsers.Mappers.DailyBonuses;

namespace Calnorex.Game.Settings.Parsers
{
    /// <summary>
    /// Maps the general config into speed-up, stat and daily bonus grid tables, pushed in that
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
        /// Pop before the next Map call.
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
            context.Push(speedUps);

            // All four stat kinds share one table keyed by unit, so a unit repeated across kinds
            // throws.
            var stats = new Dictionary<IStatUnit, IStatDefinition>();
            var simpleStatMapper = new SimpleStatMapper(context.Log);
            foreach (var stat in config.Stats.SimpleStats)
            {
                yield return simpleStatMapper.Map(stat);
                var statDefinition = (SimpleStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var leveledStatMapper = new LeveledStatMapper(context.Log);
            foreach (var stat in config.Stats.LeveledStats)
            {
                yield return leveledStatMapper.Map(stat);
                var statDefinition = (LeveledStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var timeBaseStatMapper = new TimeBasedStatMapper(context.Log);
            foreach (var stat in config.Stats.TimeBasedStats)
            {
                yield return timeBaseStatMapper.Map(stat);
                var statDefinition = (TimeBasedStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }

            var dailyBonusStatMapper = new DailyBonusStatMapper(context.Log);
            foreach (var stat in config.Stats.DailyBonusStats)
            {
                yield return dailyBonusStatMapper.Map(stat);
                var statDefinition = (DailyBonusStatDefinition)context.Pop();
                stats.Add((IStatUnit)statDefinition.Unit, statDefinition);
            }
            // The combined stat table is pushed only after all four stat kinds are mapped.
            context.Push(stats);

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
