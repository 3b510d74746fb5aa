/*
 * Plays the presentation of a newly unlocked or upgraded unit from a UnitPresentationInfo. Init
 * shows the new-skill panel only when a skill unlocked, sets the stat arrows by comparing the unit
 * at the new level with the one below, and places the unit's actor view in its holder, running any
 * presentation tasks its definition names. Localization fills the name, skill, unlock type and
 * new-level stats. One screenshot can be taken; it is shared and then the cinematic ends.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Screenshot;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards.Decorators;

public class UnitPresentation : InOutCinematic, IScreenshotTarget {
    public Transform UnitsPlaceholder;
    public Animator InfoAnimator;
    public UISprite DamageArrow;
    public UISprite HealthArrow;
    public UISprite PhysicalDefenseArrow;
    public UISprite MagicalDefenseArrow;
    public UISprite CriticalArrow;
    public UISprite EvasionArrow;
    public GameObject NewSkillContainer;
    public GameObject BtnScreenshot;
    public GameObject[] ObjectsToHide;
	private ScreenshotFacade screenshotFacade;
    private bool canTakeScreenshot;

    /// <summary>
    /// Yields null if the base info is not a UnitPresentationInfo, and the properties below then
    /// throw.
    /// </summary>
    private UnitPresentationInfo UnitInfo { get { return info as UnitPresentationInfo; } }
    private ViewDefinition ViewDefinition { get { return UnitInfo.ViewDefinition; } }
    private int UnitLevel { get { return UnitInfo.NewLevel; } }
    private bool HasNewSkill { get { return UnitInfo.NewSkill != null; } }

    protected override void Init() {
        base.Init();
        screenshotFacade = Context.Instance.GetObject<ScreenshotFacade>("screenshotFacade");
        // Hidden when NewSkill is null, which is always so at level 1.
        NewSkillContainer.SetActive(HasNewSkill);
		BtnScreenshot.SetActive(false);
		canTakeScreenshot = screenshotFacade.ScreenshotsAvailables();

        LoadImprovementArrows();
        CreateUnit();
    }

	protected override IEnumerator WaitToShowSkip() {
		yield return base.WaitToShowSkip();
		BtnScreenshot.SetActive(screenshotFacade.ScreenshotsAvailables());
	}


    private void LoadImprovementArrows() {
        SetArrowImprovementState(DamageArrow, UnitInfo.OldLevelUnit.TotalAverageDamage, UnitInfo.NewLevelUnit.TotalAverageDamage);
        SetArrowImprovementState(HealthArrow, UnitInfo.OldLevelUnit.MaxHp, UnitInfo.NewLevelUnit.MaxHp);
        SetArrowImprovementState(PhysicalDefenseArrow, UnitInfo.OldLevelUnit.TotalDamageReduction, UnitInfo.NewLevelUnit.TotalDamageReduction);
        SetArrowImprovementState(MagicalDefenseArrow, UnitInfo.OldLevelUnit.TotalMagicResistance, UnitInfo.NewLevelUnit.TotalMagicResistance);
        SetArrowImprovementState(CriticalArrow, UnitInfo.OldLevelUnit.TotalCriticalChance, UnitInfo.NewLevelUnit.TotalCriticalChance);
        SetArrowImprovementState(EvasionArrow, UnitInfo.OldLevelUnit.TotalEvasionChance, UnitInfo.NewLevelUnit.TotalEvasionChance);
    }
    private void SetArrowImprovementState(UISprite arrow, float oldValue, float newValue) {
        // Only a strict rise shows the arrow; at level 1 both units are the same instance, so all
        // arrows stay hidden.
        arrow.gameObject.SetActive(newValue > oldValue);
    }


    protected override void RefreshLocalization() {
        AddLocalization("unitName", ViewDefinition.Name);
        if (HasNewSkill) {
            // Guarded by HasNewSkill because NewSkill is null when no skill unlocked at this
            // level.
            AddLocalization("skillName", UnitInfo.NewSkill.AttackDef.View.Special);
        }
        // Level 1 or lower reads as a new unit, any higher level as an upgrade.
        AddLocalization("unlockType", UnitLevel <= 1 ? "NewUnit" : "UnitUpgraded");
        AddLocalization("minDamage", UnitInfo.NewLevelUnit.TotalMinDamage);
        AddLocalization("maxDamage", UnitInfo.NewLevelUnit.TotalMaxDamage);
        AddLocalization("health", UnitInfo.NewLevelUnit.MaxHp);
        AddLocalization("physicalDefense", UnitInfo.NewLevelUnit.TotalDamageReduction);
        AddLocalization("magicalDefense", UnitInfo.NewLevelUnit.TotalMagicResistance);
        AddLocalization("critical", UnitInfo.NewLevelUnit.TotalCriticalChance);
        AddLocalization("evasion", UnitInfo.NewLevelUnit.TotalEvasionChance);
        base.RefreshLocalization();
    }


    private void CreateUnit() {
        // The holder child is looked up by the lower-cased holder name; if no child matches, the
        // view is attached to null.
        Transform unitHolder = UnitsPlaceholder.FindChild(ViewDefinition.HolderName.ToLower());

		ItemViewFactory factory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
		// The view is built from the presentation's level, the blue team and the new-level unit's
		// customization, which is empty here.
		ActorViewController unitView = factory.GetActorView(ViewDefinition.GetFullPrefabPath(-1), ViewDefinition.PortraitAnimator,UnitFacade.GetLocalVars(UnitLevel,Team.Blue,UnitInfo.NewLevelUnit.Customization));

		UnityUtils.AttachToParent(unitView.transform, unitHolder);
        unitView.gameObject.transform.localPosition = Vector3.zero;
        unitView.gameObject.transform.localRotation = Quaternion.identity;
        unitView.SetAnchorsDef(ViewDefinition.Anchors);

        UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
        // Looked up by the view definition's code, which came from the same unit code as the info.
        var unitDef = unitSettings.GetUnitDefinition(ViewDefinition.Code);

        // aplica tasks de apresentação da unidade!
        if (!string.IsNullOrEmpty(unitDef.ViewDefinition.TasksDefinition.Presentation)) {
            // Runs only when the definition names a presentation task; the created view is handed
            // to it as unitView under "Combat".
            var taskManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
            taskManager.Execute(unitDef.ViewDefinition.TasksDefinition.Presentation, new { unitView }, "Combat");			
        }
    }
    protected override void PlayOutAnimation() {
        base.PlayOutAnimation();

        // Hides the info panel along with the base out animation.
        InfoAnimator.Play("Out");
    }
	
	/// <summary>
	/// Hides the listed objects for the capture; ScreenshotCompleted re-enables them.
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
		// Shares with the inherited locReplaceObj as replacement values.
		screenshotFacade.ShareScreenshot(screenshot, this.LocaleFiller.localeGroupId, this, locReplaceObj);
	}
	
	public void TakeScreenshot(Rect screenshotRect) {
		screenshotFacade.TakeScreenshot(screenshotRect, this, 720);
	}
	
	public void ScreenshotPressed() {
		// The flag is cleared at once, so only one screenshot is taken per cinematic.
		if (canTakeScreenshot) {
			canTakeScreenshot = false;
			int miniVis = 0;
			// miniVis is 0, so the capture covers the full screen.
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
