/*
 * Button kinds for cards, one per verb from Train to Incubate.
 */
namespace Calnorex.Game.Models.Cards
{
	public enum ButtonType
	{
		Train,
		Build,
		Invoke,
		Breed,
		Deploy,
		Equip,
		Cast,
		Prepare,
		Incubate
	}
}
