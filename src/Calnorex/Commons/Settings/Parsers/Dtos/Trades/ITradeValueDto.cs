namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
	/// <summary>
	/// Marks the DTOs of the trade values that costs and rewards are made of.
	/// </summary>
	public interface ITradeValueDto
	{
	}
}
