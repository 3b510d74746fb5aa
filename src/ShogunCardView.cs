/*
 * Unit info card for a shogun. Its portrait comes from the shogunFactory, built from the card's
 * equipment. Refresh sets the portrait animation to "Idle", and the info button calls OnInfo when
 * one is set.
 */
using System;
using Commons.Game.Models.Cards;
using UnityEngine;
using Calnorex.Game.Characters.Factory;
using Calnorex.Commons.Injection;
using Calnorex.Game.Characters;
using Calnorex.Commons.Utils.Unity;

public class ShogunCardView : UnitInfoCardView
{
	public Action OnInfo;
	private ShogunCard ShogunCard {
		get { return Card as ShogunCard; }
	}

	public ShogunCardView()
	{
	}

	public override void Refresh()
	{
		base.Refresh();
		base.portraitAnimation = "Idle";
	}

	protected override ViewPortrait CreateViewPortrait(string prefabPath, string animatorPath, UITexture renderTarget)
	{
		var shogunFactory = Calnorex.Commons.Injection.Context.Instance.GetObject<ShogunFactory>("shogunFactory");
		// The prefab and animator paths are not used; the portrait is assembled from
		// ShogunCard.Equipments into renderTarget.
		return shogunFactory.CreatePortrait(ShogunCard.Equipments, renderTarget, true);
	}

	public void InfoPressed()
	{
		if (OnInfo != null)
			OnInfo();
	}
}
