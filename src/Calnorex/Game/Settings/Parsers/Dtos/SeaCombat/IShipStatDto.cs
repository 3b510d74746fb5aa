namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
	/// <summary>
	/// Marks the DTOs of the stats a ship has at one level.
	/// </summary>
	public interface IShipStatDto
	{
	}
}
