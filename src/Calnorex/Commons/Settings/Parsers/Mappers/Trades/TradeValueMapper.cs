using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	/// <summary>
	/// Base of the mappers of one kind of trade value: the subclass maps what is its own, the
	/// category and the lock that every trade value may have are mapped here.
	/// </summary>
	public abstract class TradeValueMapper<TTradeValueDto> : IMapper<TradeValue, TradeValueDto> where TTradeValueDto : TradeValueDto
	{
		public TradeValue Map(TradeValueDto dto)
		{
			TradeValue value = Map((TTradeValueDto)dto);
			value.Category = dto.Category;
			value.Lock = MapperFactory.Get<LockMapper>().Map(dto.Lock);
			return value;
		}

		protected abstract TradeValue Map(TTradeValueDto dto);
	}
}
