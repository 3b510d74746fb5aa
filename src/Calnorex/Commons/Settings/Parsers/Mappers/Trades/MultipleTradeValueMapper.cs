using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	/// <summary>
	/// Base of the cost and reward mappers: the trade values the element holds, in the order of
	/// their kinds, each of the element's category unless it has its own. One value is the trade
	/// value itself; several, or none, a multiple one; no element, null.
	/// </summary>
	public abstract class MultipleTradeValueMapper<T> : IMapper<ITradeValue, T> where T : MultipleTradeValueDto
	{
		public ITradeValue Map(T dto)
		{
			if (dto == null)
			{
				return null;
			}
			List<ITradeValue> values = MapTradeValues(dto);
			foreach (ITradeValue value in values)
			{
				TradeValue categorized = value as TradeValue;
				if (categorized != null && categorized.Category == null)
				{
					categorized.Category = dto.Category;
				}
			}
			if (values.Count == 1)
			{
				return values[0];
			}
			var multiple = new MultipleTradeValue { Category = dto.Category };
			foreach (ITradeValue value in values)
			{
				multiple.AddValue(value);
			}
			return multiple;
		}

		protected virtual List<ITradeValue> MapTradeValues(T dto)
		{
			var values = new List<ITradeValue>();
			if (dto.StatsTradeValues != null)
			{
				var statMapper = MapperFactory.Get<UserStatTradeValueMapper>();
				foreach (UserStatTradeValueDto stats in dto.StatsTradeValues)
				{
					values.AddRange(((MultipleTradeValue)statMapper.Map(stats)).Values);
				}
			}
			AddAll(values, MapperFactory.Get<StockTradeValueMapper>(), dto.StockTradeValues);
			AddAll(values, MapperFactory.Get<CounterTradeValueMapper>(), dto.CounterTradeValues);
			AddAll(values, MapperFactory.Get<DepotTradeValueMapper>(), dto.DepotTradeValues);
			return values;
		}

		protected static void AddAll<D>(List<ITradeValue> values, TradeValueMapper<D> mapper, List<D> dtos) where D : TradeValueDto
		{
			if (dtos != null)
			{
				foreach (D dto in dtos)
				{
					values.Add(mapper.Map(dto));
				}
			}
		}
	}

	/// <summary>
	/// "cost": besides stats, stock, counters and depots, speed-ups and buyable stock.
	/// </summary>
	public class CostMapper : MultipleTradeValueMapper<CostDto>
	{
		protected override List<ITradeValue> MapTradeValues(CostDto dto)
		{
			List<ITradeValue> values = base.MapTradeValues(dto);
			AddAll(values, MapperFactory.Get<SpeedUpTradeValueMapper>(), dto.SpeedUpTradeValues);
			AddAll(values, MapperFactory.Get<BuyableStockTradeValueMapper>(), dto.BuyableStockTradeValues);
			return values;
		}
	}

	/// <summary>
	/// "reward": besides stats, stock, counters and depots, chances, unlocks and interactions
	/// with items.
	/// </summary>
	public class RewardMapper : MultipleTradeValueMapper<RewardDto>
	{
		protected override List<ITradeValue> MapTradeValues(RewardDto dto)
		{
			List<ITradeValue> values = base.MapTradeValues(dto);
			AddAll(values, MapperFactory.Get<ProbabilityTradeValueMapper>(), dto.ProbabilityTradeValues);
			AddAll(values, MapperFactory.Get<UnlockTradeValueMapper>(), dto.UnlockTradeValues);
			AddAll(values, MapperFactory.Get<ItemInteractTradeValueMapper>(), dto.ItemInteractTradeValues);
			return values;
		}
	}
}
