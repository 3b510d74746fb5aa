/*
 * Card view for an ItemInfoCard. It starts on the front face and, on each Refresh, sets the front
 * face's "icon" sprite name and atlas from the card and makes it pixel-perfect.
 */
using UnityEngine;
using Calnorex.Game;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

public class ItemInfoCardView : GameCardView {
	
	protected override void Init() {
		base.Init();
		FlipToFace(FrontFace, false, true);
	}
	
	public override void Refresh() {
		base.Refresh();
	
		ItemInfoCard card = (ItemInfoCard)this.Card;		
		UISprite icon = UnityUtils.GetComponentByName<UISprite>(FrontFace, "icon");
		icon.spriteName = card.IconName;
		icon.atlas 		= NGUIUtils.FindAtlas(card.IconAtlas);
		icon.MakePixelPerfect();
	}

}
