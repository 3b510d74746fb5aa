/*
 * Extends UserStatTradeValueMapper by adding a hero experience value to the multiple trade value
 * that the base mapper builds, but only when the DTO sets one.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Game.Settings.Parsers.Mappers.Trades
{
    public class GameUserStatTradeValueMapper : UserStatTradeValueMapper
    {
        protected override MultipleTradeValue GetMultipleTradeValue(UserStatTradeValueDto dto)
        {
            var userStatTradeValue = base.GetMultipleTradeValue(dto);
            // HeroXp is nullable: null adds nothing, while 0 still adds a HeroXp value of zero.
            if (dto.HeroXp != null)
            {
                userStatTradeValue.AddValue(new UserStatTradeValue(StatUnit.HeroXp, dto.HeroXp.Value));
            }
            return userStatTradeValue;
        }
    }
}
