/*
 * Shows a mission upgrade card in a blocking 3D popup. SetData stores the card, and Init then sets
 * the cost icons and level stars, builds an animated unit portrait, fills a stat grid for unit
 * missions and applies localization replacement values. Init reads missionCard without a null
 * check, so SetData must run first. The portrait replays its intro clip through a coroutine that
 * starts a new copy of itself after each wait. OnFight raises OnApply at most once per Init and
 * always closes the popup, and Removing releases the portrait and clears the shared portrait
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps.Definitions;
using UnityEngine;
using Calnorex.Commons.Popups;

public class Mission3DPopup : MissionPopup
{
	public override void SetData(ICard card)
	{
		// Any card that is not a MissionUpgradeCard leaves this field null, and Init reads it
		// without checking, so only MissionUpgradeCard instances are expected here.
		this.missionCard = (card as Calnorex.Game.Models.Cards.MissionUpgradeCard);
	}
	
	protected override void Init()
	{
		base.Init();
		// Resetting this lets a reopened popup accept one more fight press; see OnFight.
		this.fightPressed = false;
		// The card's interval replaces the 6-second field default that ReplayPortraitAnimation
		// waits on.
		this.secsBetweenAnimations = this.missionCard.SecsBetweenAnimations;
		GameObject gameObjectByName = UnityUtils.GetGameObjectByName(base.gameObject, "FrontFace");
		if (this.missionCard.CostInfo != null)
		{
			UnityUtils.GetGameObjectByName(gameObjectByName, "btn/cost/cost1").SetActive(this.missionCard.CostInfo.Length == 1);
			UnityUtils.GetGameObjectByName(gameObjectByName, "btn/cost/costs").SetActive(this.missionCard.CostInfo.Length > 1);
			if (this.missionCard.CostInfo.Length == 1)
			{
				UnityUtils.GetComponentByName<UISprite>(gameObjectByName, "btn/cost/cost1/iconHolder/currencyIcon").spriteName = this.missionCard.CostInfo[0].iconName;
			}
			else if (this.missionCard.CostInfo.Length > 1)
			{
				UnityUtils.GetComponentByName<UISprite>(gameObjectByName, "btn/cost/costs/costCoin/iconHolder/currencyIcon").spriteName = this.missionCard.CostInfo[0].iconName;
				UnityUtils.GetComponentByName<UISprite>(gameObjectByName, "btn/cost/costs/costFood/iconHolder/currencyIcon").spriteName = this.missionCard.CostInfo[1].iconName;
			}
		}
		// Stars light cumulatively: UnitLevel 2 shows star1 and star2, 0 or less shows none, and
		// any level above 3 still shows three.
		UnityUtils.GetGameObjectByName(gameObjectByName, "window/starsGrid/star1").SetActive(this.missionCard.UnitLevel >= 1);
		UnityUtils.GetGameObjectByName(gameObjectByName, "window/starsGrid/star2").SetActive(this.missionCard.UnitLevel >= 2);
		UnityUtils.GetGameObjectByName(gameObjectByName, "window/starsGrid/star3").SetActive(this.missionCard.UnitLevel >= 3);
		UnityUtils.GetGameObjectByName(gameObjectByName, "btn/cost").SetActive(this.missionCard.CostInfo != null && this.missionCard.CostInfo.Length > 0);
		// The portrait is built for every mission type, while stats are added only for Unit and
		// UnitUpgrade missions.
		this.SetupCharView(this.missionCard.MissionView.ViewType, this.missionCard.UnitType, this.missionCard.PortraitPrefab, this.missionCard.PortraitAnimator, this.missionCard.UnitHolderName);
		if (this.missionCard.Missiontype == MissionUpgradeCard.MissionType.Unit || this.missionCard.Missiontype == MissionUpgradeCard.MissionType.UnitUpgrade)
		{
			this.SetupStats(this.missionCard);
		}
		// The replacement values must be set before RefreshLocalization so the localized labels
		// can substitute them.
		this.SetReplaceObj(this.missionCard.GetLocReplaceObject());
		this.RefreshLocalization();
	}
	
	/// <summary>
	/// Rebuilds the StatsBar grid from scratch by destroying its children and then adding one bar
	/// per stat. Ship units get four bars, spell units none, and all others six. If StatsBar is not
	/// found, nothing is added.
	/// </summary>
	private void SetupStats(MissionUpgradeCard card)
	{
		GameObject gameObjectByName = UnityUtils.GetGameObjectByName(base.gameObject, "FrontFace");
		this.statsHolder = UnityUtils.GetGameObjectByName(gameObjectByName, "StatsBar");
		if (this.statsHolder != null)
		{
			UnityUtils.DestroyChildren(this.statsHolder.transform);
			// Absolute values let negative (healing) figures read as a plain range; for example,
			// MinDamage -5 and MaxDamage -8 give "5-8".
			string text = Mathf.Abs(card.MinDamage) + "-" + Mathf.Abs(card.MaxDamage);
			if (card.UnitType == "combatUnitShip")
			{
				this.AddStatBar("Damage", "shipDamageIcon", text.ToString());
				this.AddStatBar("Health", "healthIcon", card.HP.ToString());
				this.AddStatBar("Cannons", "cannonsIcon", card.Cannons.ToString());
				this.AddStatBar("Speed", "speedIcon", card.Speed.ToString());
			}
			else if (card.UnitType != "spell")
			{
				// Only the sign of MinDamage decides between the Healing and Damage labels;
				// MaxDamage is not checked.
				if (card.MinDamage < 0)
				{
					this.AddStatBar("Healing", "healIcon", text.ToString());
				}
				else
				{
					this.AddStatBar("Damage", "damageIcon", text.ToString());
				}
				this.AddStatBar("Health", "healthIcon", card.HP.ToString());
				this.AddStatBar("Defense", "defenseIcon", card.DamageReduction.ToString());
				this.AddStatBar("MagicDefense", "magicalDefenseIcon", card.MagicResistance.ToString());
				this.AddStatBar("CriticalHit", "criticalHitIcon", card.CriticalChance.ToString() + "%");
				this.AddStatBar("Evasion", "evasionIcon", card.EvasionChance.ToString() + "%");
			}
			// The bars were added this frame, and repositionNow makes the grid lay them out on its
			// next update.
			this.statsHolder.GetComponent<UIGrid>().repositionNow = true;
		}
	}
	
	/// <summary>
	/// Needs statsHolder set by SetupStats. The local position and scale are reset after parenting
	/// so each bar sits at the grid origin at unit scale before the grid lays it out.
	/// </summary>
	private void AddStatBar(string statName, string iconName, string value)
	{
		GameObject obj = UnityEngine.Object.Instantiate(this.MissionStatsBarItem) as GameObject;
		obj.GetComponent<UnitStatBarView>().SetupStatView(statName, iconName, value);
		obj.transform.parent = this.statsHolder.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
	}
	
	private void SetupCharView(MissionViewDefinition.MissionViewType missionType, string unitType, string prefabPath, string animatorPath, string placeholder)
	{
		// levelUp views are created as "Unit" portraits, and every other view type as
		// "MissionBoss".
		bool levelUp = missionType == MissionViewDefinition.MissionViewType.levelUp;
		this.charPortrait = this.CreateViewPortrait(prefabPath, animatorPath, this.CharTexture, placeholder, levelUp);
		this.animationId = "CardIntro";
		// The animating flag keeps repeated Init calls from starting a second replay loop; this
		// class only ever sets it to true.
		if (!this.animating)
		{
			base.StartCoroutine("ReplayPortraitAnimation");
			this.animating = true;
		}
		this.charPortrait.Enabled = true;
		this.charPortrait.Show();
	}
	
	private SingleViewPortrait CreateViewPortrait(string prefabPath, string animatorPath, UITexture renderTarget, string placeholder, bool levelUp)
	{
		if (levelUp)
		{
			return SinglePortraitManager.Instance.CreatePortrait(prefabPath, animatorPath, placeholder, renderTarget, "Unit");
		}
		return SinglePortraitManager.Instance.CreatePortrait(prefabPath, animatorPath, placeholder, renderTarget, "MissionBoss");
	}
	
	/// <summary>
	/// Plays the clip, waits secsBetweenAnimations, then starts a fresh copy of itself by name, so
	/// each cycle is a new coroutine rather than a loop.
	/// </summary>
	private IEnumerator ReplayPortraitAnimation()
	{
		this.PlayPortraitAnimation();
		yield return new WaitForSeconds(this.secsBetweenAnimations);
		base.StartCoroutine("ReplayPortraitAnimation");
		yield break;
	}
	
	private void PlayPortraitAnimation()
	{
		// Skips silently when the portrait has been removed or has no Animator, so the replay loop
		// can keep ticking after Removing.
		if (this.charPortrait != null && this.charPortrait.ActorView.Animator != null)
		{
			this.charPortrait.ActorView.PlayAnimation(this.animationId, 0.1f);
		}
	}
	
	/// <summary>
	/// The fightPressed guard absorbs double taps: OnApply fires only on the first press, but Close
	/// runs on every press.
	/// </summary>
	public void OnFight()
	{
		if (!this.fightPressed)
		{
			this.fightPressed = true;
			if (this.OnApply != null)
			{
				this.OnApply(this.missionCard);
			}
		}
		this.Close();
	}
	
	/// <summary>
	/// OnFight also reaches this, so a fight press raises OnClose as well as OnApply.
	/// </summary>
	public override void Close()
	{
		if (this.OnClose != null)
		{
			this.OnClose();
		}
		base.Close();
	}
	
	protected override void Removing()
	{
		base.Removing();
		if (this.charPortrait != null)
		{
			this.charPortrait.Remove();
			this.charPortrait = null;
		}
		// Clears the whole shared portrait manager singleton, not just this popup's portrait.
		SinglePortraitManager.Instance.Clear();
	}
	
	/// <summary>
	/// Background clicks and the close button are both disabled, so the popup can only be dismissed
	/// through its own buttons.
	/// </summary>
	public Mission3DPopup()
	{
		this.LayerType = PopupLayerType.UI_3D;
		this.BlockScreen = true;
		this.CloseOnBackgroundClick = false;
		this.CloseButtonEnabled = false;
	}
	
	public GameObject MissionStatsBarItem;
	
	public UITexture CharTexture;
	
	private SingleViewPortrait charPortrait;
	
	/// <summary>
	/// Fallback interval in seconds, replaced from the card in Init.
	/// </summary>
	private float secsBetweenAnimations = 6f;
	
	private string animationId;
	
	private bool animating;
	
	private GameObject statsHolder;
	
	private MissionUpgradeCard missionCard;
	
	private bool fightPressed;
}
