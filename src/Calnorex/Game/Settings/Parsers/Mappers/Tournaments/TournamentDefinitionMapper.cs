/*
 * Builds a TournamentDefinition from its id and from the ranking ids, which CsvHelper parses into
 * integers. It then maps the attack cost and the change-opponent cost with CostMapper and sets
 * both as properties after construction.
 */
using Calnorex.Game.Settings.Parsers.Dtos.Tournaments;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Tournaments.Definitions;

namespace Calnorex.Game.Settings.Parsers.Mappers.Tournaments
{
    public class TournamentDefinitionMapper : IMapper<TournamentDefinition, TournamentDefinitionDto>
    {
        public TournamentDefinition Map(TournamentDefinitionDto dto)
        {
            var result = new TournamentDefinition(dto.Id, CsvHelper.GetIntegers(dto.RankingsIds));
            result.AttackCost = MapperFactory.Get<CostMapper>().Map(dto.AttackCost);
            result.ChangeOpponentCost = MapperFactory.Get<CostMapper>().Map(dto.ChangeOpponentCost);
            return result;


        }
    }
}
