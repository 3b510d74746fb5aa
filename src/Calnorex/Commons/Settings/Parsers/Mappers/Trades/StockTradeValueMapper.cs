/*
 * Four mappers turn parsed trade value DTOs into TradeValue models. Each copies the code and
 * quantity and maps the DTO's function through the FunctionMapper that MapperFactory gives. Only
 * the stock mapper decides anything itself, by choosing a StockStrategy; the depot mapper also
 * passes the item scope and item code on.
 */
using System;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Trades
{
	/// <summary>
	/// "stock": saturation="true" stands for the Saturation strategy; a strategy named wins.
	/// </summary>
	public class StockTradeValueMapper : TradeValueMapper<StockTradeValueDto>
	{
		protected override TradeValue Map(StockTradeValueDto dto)
		{
			// The flag only sets the default. A non-empty Strategy is parsed ignoring case and
			// replaces it, so saturation true with strategy "exact" gives Exact. A name that is no
			// StockStrategy member makes Enum.Parse throw an ArgumentException.
			StockStrategy strategy = dto.Saturation ? StockStrategy.Saturation : StockStrategy.Exact;
			if (!string.IsNullOrEmpty(dto.Strategy))
			{
				strategy = (StockStrategy)Enum.Parse(typeof(StockStrategy), dto.Strategy, true);
			}
			return new StockTradeValue(dto.Code, dto.Quantity, strategy) { Function = MapperFactory.Get<FunctionMapper>().Map(dto.Function) };
		}
	}

	public class BuyableStockTradeValueMapper : TradeValueMapper<BuyableStockTradeValueDto>
	{
		protected override TradeValue Map(BuyableStockTradeValueDto dto)
		{
			return new BuyableStockTradeValue(dto.Code, dto.Quantity) { Function = MapperFactory.Get<FunctionMapper>().Map(dto.Function) };
		}
	}

	public class CounterTradeValueMapper : TradeValueMapper<CounterTradeValueDto>
	{
		protected override TradeValue Map(CounterTradeValueDto dto)
		{
			return new CounterTradeValue(dto.Code, dto.Quantity) { Function = MapperFactory.Get<FunctionMapper>().Map(dto.Function) };
		}
	}

	public class DepotTradeValueMapper : TradeValueMapper<DepotTradeValueDto>
	{
		protected override TradeValue Map(DepotTradeValueDto dto)
		{
			return new DepotTradeValue(dto.Code, dto.Quantity, dto.DepotItemScope, dto.DepotItemCode) { Function = MapperFactory.Get<FunctionMapper>().Map(dto.Function) };
		}
	}
}
