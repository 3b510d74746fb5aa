/*
 * Card view for a mission card that rebuilds its front face from the card data on each Refresh. It
 * sets the cost icons, the reward hexagon, the background sprite and the rules panel. OnFight
 * applies the card at most once per Refresh and then raises OnClose with the card. Release and
 * Removing stop any coroutines running on the view.
 */
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Maps.Definitions;
using UnityEngine;

public class MissionCardView : GameCardView
{
	public MissionCardView()
	{
		this.maxCache = 0;
	}
	
	protected override void Init()
	{
		base.Init();
		this.FrontFace.SetActive(true);
	}
	
	public override void FlipToBack()
	{
		// The RadioButtonContainer on this object is reset before the base flip runs, and that
		// component must be present.
		base.GetComponent<RadioButtonContainer>().Reset();
		base.FlipToBack();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		// Resetting this lets each refreshed card accept one fight press.
		this.fightPressed = false;
		// The card is expected to be a MissionCard, because it is read below without a null check.
		Calnorex.Game.Models.Cards.MissionCard missionCard = this.Card as Calnorex.Game.Models.Cards.MissionCard;
		if (missionCard.CostInfo != null)
		{
			UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost/cost1").SetActive(missionCard.CostInfo.Length == 1);
			UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost/costs").SetActive(missionCard.CostInfo.Length > 1);
			if (missionCard.CostInfo.Length == 1)
			{
				UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/cost1/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[0].iconName;
			}
			else if (missionCard.CostInfo.Length > 1)
			{
				UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/costs/costCoin/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[0].iconName;
				UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/costs/costFood/iconHolder/currencyIcon").spriteName = missionCard.CostInfo[1].iconName;
			}
		}
		this.icon = UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "window/Panel/hexa/iconHolder/icon");
		// A null or empty RewardIcon hides the whole hexagon holder. Otherwise the icon is shown
		// and resized to its sprite's native size.
		if (!string.IsNullOrEmpty(missionCard.RewardIcon))
		{
			UnityUtils.GetGameObjectByName(this.FrontFace, "window/Panel/hexa").SetActive(true);
			this.icon.gameObject.SetActive(true);
			this.icon.spriteName = missionCard.RewardIcon;
			this.icon.MakePixelPerfect();
		}
		else
		{
			UnityUtils.GetGameObjectByName(this.FrontFace, "window/Panel/hexa").SetActive(false);
		}
		this.background = UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "window/background");
		this.background.spriteName = missionCard.BackgroundImgname;
		UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost").SetActive(missionCard.CostInfo != null && missionCard.CostInfo.Length > 0);
		UISprite componentByName = UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "window/plot");
		if (missionCard.MissionView.ViewType == MissionViewDefinition.MissionViewType.producer)
		{
			componentByName.gameObject.SetActive(false);
		}
		else
		{
			componentByName.gameObject.SetActive(false);
		}
		// Ship missions hide the rules panel, and every other view type shows it.
		if (missionCard.MissionView.ViewType == MissionViewDefinition.MissionViewType.ship)
		{
			UnityUtils.GetGameObjectByName(this.FrontFace, "cont/rules").SetActive(false);
		}
		else
		{
			UnityUtils.GetGameObjectByName(this.FrontFace, "cont/rules").SetActive(true);
		}
	}
	
	/// <summary>
	/// The same one-shot guard as Mission3DPopup: base.Apply runs once, but Close runs on every
	/// press.
	/// </summary>
	public void OnFight()
	{
		if (!this.fightPressed)
		{
			this.fightPressed = true;
			base.Apply();
		}
		this.Close();
	}
	
	public override void SetFocus(bool active)
	{
		base.SetFocus(active);
	}
	
	public override void Release()
	{
		base.Release();
		base.StopAllCoroutines();
	}
	
	public override void Show()
	{
		base.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	protected override void Removing()
	{
		base.Removing();
		base.StopAllCoroutines();
	}
	
	/// <summary>
	/// Only passes the card to OnClose; nothing here hides or destroys the view itself.
	/// </summary>
	public void Close()
	{
		if (this.OnClose != null)
		{
			this.OnClose(this.Card);
		}
	}
	
	private UISprite icon;
	
	private UISprite background;
	
	private bool fightPressed;
}
