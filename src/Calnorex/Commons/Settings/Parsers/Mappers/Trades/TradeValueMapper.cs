using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	/// <summary>
	/// Base of the mappers of one kind of trade value: the subclass maps what is its own, the
	/// category that every trade value may have is mapped here. (A trade value's lock is read by
	/// nothing, so it is not mapped.)
	/// </summary>
	public abstract class TradeValueMapper<TTradeValueDto> : IMapper<TradeValue, TradeValueDto> where TTradeValueDto : TradeValueDto
	{
		public TradeValue Map(TradeValueDto dto)
		{
			TradeValue value = Map((TTradeValueDto)dto);
			value.Category = dto.Category;
			return value;
		}

		protected abstract TradeValue Map(TTradeValueDto dto);
	}
}
