/*
 * Spell card view that starts turned to its front face. On each Refresh it sets SpellIcon's sprite
 * to the spell's icon name. Card must be a SpellCard, or the cast throws.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models;
using Commons.Game.Models.Cards;

public class SpellCardView : GameCardView
{
	public UISprite SpellIcon;

	public SpellCardView()
	{
	}

	protected override void Init()
	{
		base.Init();
		FlipToFace(FrontFace, false, true);
	}

	public override void Refresh()
	{
        base.Refresh();

        var card = (SpellCard)Card;

		SpellIcon.spriteName = card.IconName;
	}
}
