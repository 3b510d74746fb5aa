/*
 * Drives the shogun level-up cinematic from a ShogunLevelUpCinematicInfo: it shows an arrow for
 * each stat that rose against the previous level, fills the item slots with equipment unlocked at
 * the new level, puts the hero's avatar in place playing its level-up animation, and fills the
 * localized stat texts. It also offers one screenshot that is shared and then ends the cinematic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Screenshot;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Units;

public class ShogunLevelUp : InOutCinematic, IScreenshotTarget {
    public Transform ShogunPlaceholder;
    public Animator InfoAnimator;
    public UISprite DamageArrow;
    public UISprite HealthArrow;
    public UISprite PhysicalDefenseArrow;
    public UISprite MagicalDefenseArrow;
    public UISprite CriticalArrow;
    public UISprite EvasionArrow;
    public List<HeroPopupItem> Items;
    public GameObject BtnScreenshot;
	public GameObject[] ObjectsToHide;
    private bool canTakeScreenshot;
	private ScreenshotFacade screenshotFacade;

    /// <summary>
    /// Yields null if the base info is not a ShogunLevelUpCinematicInfo, so every member below
    /// needs that type.
    /// </summary>
    private ShogunLevelUpCinematicInfo LevelUpInfo { get { return info as ShogunLevelUpCinematicInfo; } }

    protected override void Init() {
        base.Init();
        LoadImprovementArrows();
        LoadUnlockedEquipments();
        CreateHero();
		screenshotFacade = Context.Instance.GetObject<ScreenshotFacade>("screenshotFacade");
		BtnScreenshot.SetActive(false);
		// Availability is read once here; the button stays hidden until the skip control appears.
		canTakeScreenshot = screenshotFacade.ScreenshotsAvailables();
		StartCoroutine(WaitToUpdateCosts());
    }	
	protected override IEnumerator WaitToShowSkip() {
		yield return base.WaitToShowSkip();
		BtnScreenshot.SetActive(screenshotFacade.ScreenshotsAvailables());
	}

	private void LoadImprovementArrows() {
        SetArrowImprovementState(DamageArrow, LevelUpInfo.OldLevelUnit.TotalAverageDamage, LevelUpInfo.NewLevelUnit.TotalAverageDamage);
        SetArrowImprovementState(HealthArrow, LevelUpInfo.OldLevelUnit.MaxHp, LevelUpInfo.NewLevelUnit.MaxHp);
        SetArrowImprovementState(PhysicalDefenseArrow, LevelUpInfo.OldLevelUnit.TotalDamageReduction, LevelUpInfo.NewLevelUnit.TotalDamageReduction);
        SetArrowImprovementState(MagicalDefenseArrow, LevelUpInfo.OldLevelUnit.TotalMagicResistance, LevelUpInfo.NewLevelUnit.TotalMagicResistance);
        SetArrowImprovementState(CriticalArrow, LevelUpInfo.OldLevelUnit.TotalCriticalChance, LevelUpInfo.NewLevelUnit.TotalCriticalChance);
        SetArrowImprovementState(EvasionArrow, LevelUpInfo.OldLevelUnit.TotalEvasionChance, LevelUpInfo.NewLevelUnit.TotalEvasionChance);
    }
    private void SetArrowImprovementState(UISprite arrow, float oldValue, float newValue) {
        // Only a strict rise shows the arrow, so equal values, including the level 1 case where
        // both units are the same, keep it hidden.
        arrow.gameObject.SetActive(newValue > oldValue);
    }	

	private void LoadUnlockedEquipments() {
        for (int i = 0; i < Items.Count; i++) {
            HeroPopupItem item = Items[i];
            // Slots beyond the unlocked count are hidden; unlocked items beyond the slot count are
            // not shown.
            if (i < LevelUpInfo.UnlockedEquipments.Count) {
				item.SetInfo(new HeroItemInfo(LevelUpInfo.UnlockedEquipments[i], LevelUpInfo.NewLevel, true, false, true, false));
            } else {
                item.Hide();
            }
        }	
	}

    protected override void RefreshLocalization() {
        AddLocalization("level", LevelUpInfo.NewLevel);
        AddLocalization("minDamage", LevelUpInfo.NewLevelUnit.TotalMinDamage);
        AddLocalization("maxDamage", LevelUpInfo.NewLevelUnit.TotalMaxDamage);
        AddLocalization("health", LevelUpInfo.NewLevelUnit.MaxHp);
        AddLocalization("physicalDefense", LevelUpInfo.NewLevelUnit.TotalDamageReduction);
        AddLocalization("magicalDefense", LevelUpInfo.NewLevelUnit.TotalMagicResistance);
        AddLocalization("critical", LevelUpInfo.NewLevelUnit.TotalCriticalChance);
        AddLocalization("evasion", LevelUpInfo.NewLevelUnit.TotalEvasionChance);
        base.RefreshLocalization();
    }

	private void CreateHero() {
        HeroFacade heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
        UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

        IEnumerable<int> equippedItemsId = heroFacade.GetEquippedItems();
        List<Equipment> equipments = new List<Equipment>();
        foreach (int itemId in equippedItemsId) {
            // The avatar is built with each equipped item at level 1.
            equipments.Add(new Equipment(unitSettings.GetEquipmentDefinition(itemId), 1));
        }

		ShogunFactory factory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
		// The cast yields null if the factory returns a different controller type, and the next
		// line then throws.
		AvatarController playerController = factory.CreateController(equipments, heroFacade.GetCustomizationInfo(), "Town") as AvatarController;
        UnityUtils.AttachToParent(playerController.gameObject.transform, ShogunPlaceholder);
        playerController.gameObject.transform.localPosition = Vector3.zero;
        playerController.gameObject.transform.localRotation = Quaternion.identity;
		playerController.viewController.PlayAnimation("LevelUp");	
	}
    protected override void PlayOutAnimation() {
        base.PlayOutAnimation();

        InfoAnimator.Play("Out");
    }

	private IEnumerator WaitToUpdateCosts() {
		// Costs are refreshed after a short delay rather than in Init.
		yield return new WaitForSeconds(0.2f);
        foreach (HeroPopupItem item in Items) {
            item.UpdateCost();
        }		
    }

	/// <summary>
	/// Hides the listed objects so they stay out of the capture; ScreenshotCompleted turns them
	/// back on.
	/// </summary>
	public void PrepareForScreenshot() {
		if (ObjectsToHide != null) {
			foreach (GameObject obj in ObjectsToHide) {
				obj.SetActive(false);
			}
        }
	}	
	
	public void ScreenshotCompleted(Texture2D screenshot) {
		Debug.Log("screenshot completed, ready to share");
		
		if (ObjectsToHide != null) {
			foreach (GameObject obj in ObjectsToHide) {
				obj.SetActive(true);
			}
        }
		// Shares under this cinematic's locale group, with no replacement values.
		screenshotFacade.ShareScreenshot(screenshot, this.LocaleFiller.localeGroupId, this, null);
	}
	
	public void TakeScreenshot(Rect screenshotRect) {
		// Passes 720 and this object as the target for the capture.
		screenshotFacade.TakeScreenshot(screenshotRect, this, 720);
	}
	
	public void ScreenshotPressed() {
		if (canTakeScreenshot) {
			// The flag is cleared before capturing, so only one screenshot can be taken per
			// cinematic.
			canTakeScreenshot = false;
			int miniVis = 0;
			// miniVis is 0, so the rectangle covers the whole screen.
			Rect screenshotRect = new Rect(miniVis, 0, Screen.width - miniVis, Screen.height);
			TakeScreenshot(screenshotRect);
		}
	}

	public void OnSharingCompleted(bool success) 
    { 
        // The cinematic ends whether or not sharing succeeded.
        Skip();
    }	
}
