namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	/// <summary>
	/// Marks the DTOs of the stats a unit has at one level.
	/// </summary>
	public interface IUnitStatDto
	{
	}
}
