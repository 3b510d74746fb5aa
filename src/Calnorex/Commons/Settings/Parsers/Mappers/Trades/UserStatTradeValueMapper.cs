using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	/// <summary>
	/// "stats": one user stat trade value for each stat given (xp, coins, credits, energy where
	/// energy is a unit), each with the element's category.
	/// </summary>
	public class UserStatTradeValueMapper : TradeValueMapper<UserStatTradeValueDto>
	{
		protected override TradeValue Map(UserStatTradeValueDto dto)
		{
			MultipleTradeValue multiple = GetMultipleTradeValue(dto);
			foreach (ITradeValue value in multiple.Values)
			{
				((TradeValue)value).Category = dto.Category;
			}
			return multiple;
		}

		protected virtual MultipleTradeValue GetMultipleTradeValue(UserStatTradeValueDto dto)
		{
			var multiple = new MultipleTradeValue();
			Add(multiple, StatUnit.Xp, dto.Xp);
			Add(multiple, StatUnit.Coins, dto.Coins);
			Add(multiple, StatUnit.Credits, dto.Credits);
			Add(multiple, StatUnit.GetByName("energy"), dto.Energy);
			return multiple;
		}

		private static void Add(MultipleTradeValue multiple, IStatUnit unit, int? delta)
		{
			if (unit != null && delta.HasValue)
			{
				multiple.AddValue(new UserStatTradeValue(unit, delta.Value));
			}
		}
	}
}
