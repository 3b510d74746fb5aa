/*
 * Card view presenting a unit with a rendered character portrait and an optional category icon.
 * Refresh sets the category sprite, or hides the category container when the card has no category.
 * It then replaces any previous portrait with a new one from PortraitsManager, drawn into
 * charTexture. Show makes the portrait visible, and Removing disposes of it.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Commons.Game.Models.Cards;

public class UnitPresentationCardView : GameCardView
{
	private UITexture charTexture;
	private ViewPortrait charPortrait;

	public ActorViewController ActorView {
		get { return charPortrait.ActorView; }
	}

	protected override void Init()
	{
		base.Init();
		FlipToFace(FrontFace, false, true);
	}

	private ViewPortrait CreateViewPortrait(string prefabPath, string animatorPath, UITexture renderTarget)
	{
		return PortraitsManager.Instance.CreatePortrait (prefabPath, animatorPath, renderTarget);
	}

	public override void Refresh()
	{
		base.Refresh();

		var card = (UnitPresentationCard)Card;
		var categoryContainer = FrontFace.GetGameObjectByName("category");

		if (card.UnitCategory != null)
		{
			if (categoryContainer != null)
			{
				var iconUnitCategory = categoryContainer.GetComponentByName<UISprite>("icon");
				if (iconUnitCategory != null)
				{
					// The sprite name is the category followed by "Icon"; a category C selects the
					// sprite "CIcon".
					iconUnitCategory.spriteName = card.UnitCategory + "Icon";
				}
			}
		}
		else if (categoryContainer != null)
			categoryContainer.SetActive(false);

		charTexture = FrontFace.GetComponentByName<UITexture>("charTexture");
		// The old portrait is removed first, so repeated Refresh calls leave only one portrait.
		if (charPortrait != null)
			charPortrait.Remove(true);
		charPortrait = CreateViewPortrait(card.PortraitPrefab, card.PortraitAnimator, charTexture);
	}

	public override void Show()
	{
		base.Show();
		// charPortrait is created in Refresh, so Refresh must run before Show.
		charPortrait.Show();
		charPortrait.Enabled = true;
	}

	public void PlayPortraitAnimation()
	{
		// ActorView reads through charPortrait, so this also needs a prior Refresh.
		ActorView.PlayAnimation("CardIntro");
	}

	protected override void Removing()
	{
		base.Removing();
		charPortrait.Remove(true);
		// Cleared so a later Refresh does not remove the same portrait again.
		charPortrait = null;
		StopAllCoroutines();
	}
}
