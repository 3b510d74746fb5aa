/*
 * Turns the arena config DTO into tournament, ranking, wheel and arena settings. Map is an
 * iterator: it maps tournaments and rankings and yields once. It then maps the wheel slots, wheel
 * defaults, categories and the single arena definition, and only after all of that sets the four
 * settings on the context. If the caller stops before resuming past the yield, no settings are
 * set. MapAll is the shared helper that builds each keyed dictionary.
 */
using System;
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
            var tournaments = MapAll(config.Tournaments, MapperFactory.Get<TournamentDefinitionMapper>(), tournament => tournament.Id);
            var rankings = MapAll(config.Rankings, MapperFactory.Get<RankingDefinitionMapper>(), ranking => ranking.Id);
            // Pauses the work here; everything below runs only when the caller advances the
            // enumerator again.
            yield return null;

            // Slots and defaults share the wheelOfFortune element.
            var slots = MapAll(config.WheelSlots, MapperFactory.Get<WheelSlotDefinitionMapper>(), slot => slot.Id);
            var defaults = MapAll(config.WheelDefaults, MapperFactory.Get<WheelDefaultDefinitionMapper>(), wheelDefault => wheelDefault.Id);
            var categories = MapAll(config.Categories, MapperFactory.Get<CategoryDefinitionMapper>(), category => category.Code);

            ArenaDefinition arena = MapperFactory.Get<ArenaDefinitionMapper>().Map(config.ArenaDefinition);

            // Four separate assignments, one per settings object, made in this order.
            context.Settings = new TournamentSettings(tournaments);
            context.Settings = new RankingSettings(rankings);
            context.Settings = new WheelSettings(slots, defaults);
            context.Settings = new ArenaSettings(arena, categories);
        }

        /// <summary>
        /// The key is taken from the source DTO, not from the mapped definition, and Dictionary.Add
        /// raises ArgumentException on a repeat; entries are mapped in list order.
        /// </summary>
        private static Dictionary<int, T> MapAll<T, S>(List<S> sources, IMapper<T, S> mapper, Func<S, int> key)
        {
            var definitions = new Dictionary<int, T>();
            foreach (S source in sources)
            {
                definitions.Add(key(source), mapper.Map(source));
            }
            return definitions;
        }
    }
}
