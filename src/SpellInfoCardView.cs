/*
 * Spell info card view that starts turned to its front face. On each Refresh it finds the
 * spellIcon sprite under spellHolder on the front face and sets it to the spell's icon name. Card
 * must be a SpellCard.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models;
using Commons.Game.Models.Cards;

public class SpellInfoCardView : GameCardView
{
	public SpellInfoCardView()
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
		var spellHolder = FrontFace.GetGameObjectByName("spellHolder");
		var spellIcon = spellHolder.GetComponentByName<UISprite>("spellIcon");

		spellIcon.spriteName = card.IconName;
	}

}
