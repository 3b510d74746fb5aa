/*
 * 2D mission card popup. SetData stores the MissionCard, and Init uses it to set the front face's
 * cost display, reward icon, background, rules block and localized text. OnFight reports the card
 * through OnApply once per popup and then closes. Close invokes OnClose before the base close
 * runs.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Commons.Popups;

public class Mission2DPopup : MissionPopup {	
	private UISprite icon;
	private UISprite background;
	private MissionCard missionCard;
	
	private bool fightPressed;
	
	public Mission2DPopup()
	{
		LayerType 				= PopupLayerType.UI_2D;
		BlockScreen 			= true;
		CloseOnBackgroundClick	= false;
		CloseButtonEnabled 		= false;
	}
	
	protected override void BeforeShow() {
		base.BeforeShow();	
	}
	
	protected override void AfterClose() {
		base.AfterClose();	
	}
	
	/// <summary>
	/// Must be called before Init, which reads missionCard; a card that is not a MissionCard leaves
	/// it null.
	/// </summary>
	public override void SetData(ICard card) {
		missionCard = card as MissionCard;
	}
	
	protected override void Init() {
		base.Init();
		
		fightPressed = false;
		
		GameObject frontFace = UnityUtils.GetGameObjectByName(gameObject, "FrontFace");
		
		// One cost shows the single-cost layout with its currency icon. Two or more show the
		// paired layout, filled from the first two entries only; with three costs, the icons come
		// from entries 0 and 1.
		if (missionCard.CostInfo != null) {
			UnityUtils.GetGameObjectByName(frontFace, "btn/cost/cost1").SetActive(missionCard.CostInfo.Length == 1);
			UnityUtils.GetGameObjectByName(frontFace, "btn/cost/costs").SetActive(missionCard.CostInfo.Length > 1);
			
			if (missionCard.CostInfo.Length == 1) {
				UnityUtils.GetComponentByName<UISprite>(frontFace, "btn/cost/cost1/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[0].iconName;
				
			} else if (missionCard.CostInfo.Length > 1) {
				UnityUtils.GetComponentByName<UISprite>(frontFace, "btn/cost/costs/costCoin/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[0].iconName;
				UnityUtils.GetComponentByName<UISprite>(frontFace, "btn/cost/costs/costFood/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[1].iconName;
			}
		}
		
		if (!string.IsNullOrEmpty(missionCard.RewardIcon)) {
			UnityUtils.GetGameObjectByName(frontFace, "window/Panel/hexa").SetActive(true);
			icon = UnityUtils.GetComponentByName<UISprite>(frontFace, "window/Panel/hexa/iconHolder/icon");
			icon.gameObject.SetActive(true);
			icon.spriteName	= missionCard.RewardIcon;
			icon.MakePixelPerfect();
		} else {
			UnityUtils.GetGameObjectByName(frontFace, "window/Panel/hexa").SetActive(false);
		}
		
		background = UnityUtils.GetComponentByName<UISprite>(frontFace, "window/background");
		background.spriteName = missionCard.BackgroundImgname;
		// The whole cost block is hidden when CostInfo is null or empty, overriding the layout
		// toggles above.
		UnityUtils.GetGameObjectByName(frontFace, "btn/cost").SetActive(missionCard.CostInfo != null && missionCard.CostInfo.Length > 0);
		// Ship missions hide the rules section.
		UnityUtils.GetGameObjectByName(frontFace, "cont/rules").SetActive(missionCard.MissionView.ViewType != MissionViewDefinition.MissionViewType.ship);
		
		SetReplaceObj(missionCard.GetLocReplaceObject());
		RefreshLocalization();
		
	}
	
	public void OnFight() {
		// The flag stops repeated presses from applying the mission twice, but Close still runs on
		// every press.
		if (!fightPressed) {
			fightPressed = true;
			
			if (OnApply != null) {
				OnApply(missionCard);		
			}
		}
		
		Close();		
	}
	
	public override void Close() {
		// OnClose fires on every Close, including the one called from OnFight.
		if (OnClose != null) {
			OnClose();
		}
		
		base.Close();
	}
}
