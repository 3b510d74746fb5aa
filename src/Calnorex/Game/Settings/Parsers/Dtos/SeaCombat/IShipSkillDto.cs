namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
	/// <summary>
	/// Marks the DTOs of a ship's skills.
	/// </summary>
	public interface IShipSkillDto
	{
	}
}
