/*
 * Values are explicit, with None as 0, so default(HeroGender) is None.
 */
namespace Calnorex.Game.Facades.Heroes
{
	public enum HeroGender {
		None = 0,
		Male = 1,
		Female = 2
		
	}
}
