using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Rankings.Definitions;
using Calnorex.Game.Models.Tournaments.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;
using Calnorex.Game.Settings.Parsers.Dtos.Rankings;
using Calnorex.Game.Settings.Parsers.Dtos.Tournaments;
using Calnorex.Game.Settings.Parsers.Mappers.Arena;
using Calnorex.Game.Settings.Parsers.Mappers.Rankings;
using Calnorex.Game.Settings.Parsers.Mappers.Tournaments;

namespace Calnorex.Game.Settings.Parsers
{
    public class ArenaSettingsParser : BaseSettingsParser<ArenaConfigDto>
    {
        public ArenaSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Each block pushes its mapper onto context.mappers, yields until MapList finishes,
        /// collects the mapped results, then pops. Pushes and pops must stay paired so that nested
        /// lookups see the right mapper.
        /// </summary>
        protected override IEnumerator Map(ArenaConfigDto config, ParserContext context)
        {
            // tournaments
            {
                var tournaments = new Dictionary<int, TournamentDefinition>();
                var mapper = new TournamentDefinitionMapper(tournaments);
                context.mappers.Push(mapper);
                {
                    // Only the first tournaments group is read; any further groups in the
                    // configuration are ignored.
                    yield return mapper.MapList(config.Tournaments[0].Tournaments, context);
                    foreach (TournamentDefinitionDto tournament in config.Tournaments[0].Tournaments)
                    {
                        TournamentDefinition tournamentDefinition = mapper.Get(tournament) as TournamentDefinition;
                        // Dictionary.Add throws on a duplicate Code, so a repeated tournament code
                        // aborts parsing.
                        tournaments.Add(tournamentDefinition.Code, tournamentDefinition);
                    }
                }
                context.mappers.Pop();

                // Published through a static field after mapping completes, so it holds the
                // tournaments of the most recent parse.
                TournamentDefinitionMapper.tournamentDefinition = tournaments;
            }

            // rankings
            {
                var rankings = new Dictionary<int, RankingDefinition>();
                var mapper = new RankingDefinitionMapper(rankings);
                // Assigned before mapping starts, so context.definitions already points at the
                // dictionary while it is being filled.
                context.definitions.Rankings = rankings;
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.Rankings[0].Rankings, context);
                    foreach (RankingDefinitionDto ranking in config.Rankings[0].Rankings)
                    {
                        RankingDefinition rankingDefinition = mapper.Get(ranking) as RankingDefinition;
                        rankings.Add(rankingDefinition.Code, rankingDefinition);
                    }
                }
                context.mappers.Pop();
            }

            //wheel slots
            {
                var slots = new Dictionary<int, WheelSlotDefinition>();
                var mapper = new WheelSlotDefinitionMapper();
                context.definitions.WheelSlots = slots;
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.Wheel[0].Slots, context);
                    foreach (WheelSlotDefinitionDto slot in config.Wheel[0].Slots)
                    {
                        WheelSlotDefinition slotDefinition = mapper.Get(slot) as WheelSlotDefinition;
                        slots.Add(slotDefinition.Code, slotDefinition);
                    }
                }
                context.mappers.Pop();
            }

            // wheel defaults
            {
                var stuff = new Dictionary<int, WheelDefaultDefinition>();
                var mapper = new WheelDefaultDefinitionMapper();
                context.definitions.WheelDefaults = stuff;
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.Wheel[0].Stuff, context);
                    foreach (WheelDefaultDefinitionDto def in config.Wheel[0].Stuff)
                    {
                        WheelDefaultDefinition defDefinition = mapper.Get(def) as WheelDefaultDefinition;
                        // Wheel defaults are keyed by Group rather than Code, so each group may
                        // appear only once.
                        stuff.Add(defDefinition.Group, defDefinition);
                    }
                }
                context.mappers.Pop();
            }
            // categories
            {
                var categories = new Dictionary<int, CategoryDefinition>();
                // This mapper receives the context in its constructor, unlike the other mappers in
                // this method.
                var mapper = new CategoryDefinitionMapper(context);
                context.definitions.Categories = categories;
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.Categories, context);
                    foreach (CategoryDefinitionDto category in config.Categories)
                    {
                        CategoryDefinition categoryDefinition = mapper.Get(category) as CategoryDefinition;
                        categories.Add(categoryDefinition.Code, categoryDefinition);
                    }
                }
                context.mappers.Pop();
            }

            // Created last, after every collection above has been filled.
            ArenaDefinition arena = new ArenaDefinition();
            context.definitions.Arena = arena;
            arena.OpponentsCount = config.OpponentsCount;
        }
    }
}
