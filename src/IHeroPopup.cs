/// <summary>
/// A popup that lists the hero's gear (HeroPopupItem) and hears which piece the player picks or
/// asks about.
/// </summary>
public interface IHeroPopup
{
	void ItemSelected(HeroPopupItem item);

	void ItemInfoSelected(HeroPopupItem item);
}
