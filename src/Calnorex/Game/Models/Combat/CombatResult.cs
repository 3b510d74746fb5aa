/*
 * One win outcome and two loss outcomes: by elimination or by quitting.
 */
namespace Calnorex.Game.Models.Combat
{
	public enum CombatResult
	{
		WON,
		LOST_BY_ELIMINATION,
		LOST_BY_QUIT
	}
}
