/*
 * Maps reward-side trade value DTOs into trade values: unlocks by lock id, item interactions,
 * weighted probability events and speed ups. Codes are read through CsvHelper.GetIntegers, and
 * other fields pass unchanged.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	public class UnlockTradeValueMapper : TradeValueMapper<UnlockTradeValueDto>
	{
		protected override TradeValue Map(UnlockTradeValueDto dto)
		{
			return new UnlockTradeValue(dto.LockId);
		}
	}

	public class ItemInteractTradeValueMapper : TradeValueMapper<ItemInteractTradeValueDto>
	{
		protected override TradeValue Map(ItemInteractTradeValueDto dto)
		{
			return new ItemInteractTradeValue(dto.Action, dto.GridCode, CsvHelper.GetIntegers(dto.Codes), dto.Probability);
		}
	}

	/// <summary>
	/// "probability": each event is a reward of its own, weighed by its value.
	/// </summary>
	public class ProbabilityTradeValueMapper : TradeValueMapper<ProbabilityTradeValueDto>
	{
		protected override TradeValue Map(ProbabilityTradeValueDto dto)
		{
			var value = new ProbabilityTradeValue();
			// Fetched once and reused for every event.
			var rewardMapper = MapperFactory.Get<RewardMapper>();
			foreach (ProbabilityEventDto probabilityEvent in dto.Events)
			{
				// Each event DTO is itself given to RewardMapper, so the event's own reward fields
				// become the reward stored with that probability value.
				value.AddEvent(probabilityEvent.ProbabilityValue, rewardMapper.Map(probabilityEvent));
			}
			return value;
		}
	}

	public class SpeedUpTradeValueMapper : TradeValueMapper<SpeedUpTradeValueDto>
	{
		protected override TradeValue Map(SpeedUpTradeValueDto dto)
		{
			return new SpeedUpTradeValue(dto.Code, dto.WakeUp, dto.TimeTransition);
		}
	}
}
