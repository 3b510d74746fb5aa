using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Rankings.Definitions;
using Calnorex.Game.Models.Tournaments.Definitions;
using Calnorex.Game.Settings.Arena;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;
using Calnorex.Game.Settings.Parsers.Dtos.Rankings;
using Calnorex.Game.Settings.Parsers.Dtos.Tournaments;
using Calnorex.Game.Settings.Parsers.Mappers.Arena;
using Calnorex.Game.Settings.Parsers.Mappers.Rankings;
using Calnorex.Game.Settings.Parsers.Mappers.Tournaments;
using Calnorex.Game.Settings.Tournaments;

namespace Calnorex.Game.Settings.Parsers
{
    public class ArenaSettingsParser : BaseSettingsParser<ArenaConfigDto>
    {
        public ArenaSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Maps the tournaments, rankings, fortune wheel, categories and battle config, each keyed
        /// by its id or code (a repeated one throws), and adds their settings to the model.
        /// </summary>
        protected override IEnumerator Map(ArenaConfigDto config, ParserContext context)
        {
            var tournaments = new Dictionary<int, TournamentDefinition>();
            var tournamentMapper = MapperFactory.Get<TournamentDefinitionMapper>();
            foreach (TournamentDefinitionDto tournament in config.Tournaments)
            {
                tournaments.Add(tournament.Id, tournamentMapper.Map(tournament));
            }

            var rankings = new Dictionary<int, RankingDefinition>();
            var rankingMapper = MapperFactory.Get<RankingDefinitionMapper>();
            foreach (RankingDefinitionDto ranking in config.Rankings)
            {
                rankings.Add(ranking.Id, rankingMapper.Map(ranking));
            }
            yield return null;

            // Slots and defaults share the wheelOfFortune element.
            var slots = new Dictionary<int, WheelSlotDefinition>();
            var slotMapper = MapperFactory.Get<WheelSlotDefinitionMapper>();
            foreach (WheelSlotDefinitionDto slot in config.WheelSlots)
            {
                slots.Add(slot.Id, slotMapper.Map(slot));
            }

            var defaults = new Dictionary<int, WheelDefaultDefinition>();
            var defaultMapper = MapperFactory.Get<WheelDefaultDefinitionMapper>();
            foreach (WheelDefaultDefinitionDto wheelDefault in config.WheelDefaults)
            {
                defaults.Add(wheelDefault.Id, defaultMapper.Map(wheelDefault));
            }

            var categories = new Dictionary<int, CategoryDefinition>();
            var categoryMapper = MapperFactory.Get<CategoryDefinitionMapper>();
            foreach (CategoryDefinitionDto category in config.Categories)
            {
                categories.Add(category.Code, categoryMapper.Map(category));
            }

            ArenaDefinition arena = MapperFactory.Get<ArenaDefinitionMapper>().Map(config.ArenaDefinition);

            context.Settings = new TournamentSettings(tournaments);
            context.Settings = new RankingSettings(rankings);
            context.Settings = new WheelSettings(slots, defaults);
            context.Settings = new ArenaSettings(arena, categories);
        }
    }
}
