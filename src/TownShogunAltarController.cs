/*
 * Runs a town building that holds the player's hero avatar and moves it through five named states:
 * Waiting, WakingUp and Awake (the tutorial states), then Ready and Healing. Init gets its
 * services from the context, subscribes to hero equip and customization events, and builds the
 * avatar under the HeroContainer anchor; Removing drops those subscriptions. On its first frame,
 * each state handler shows one FX prefab and plays an avatar animation. It then turns fsm triggers
 * into facade interactions ("press", "accelerate"), rewarded ads, or entering the hero facade.
 * While in the tutorial states, the level and production time come from the building; after them,
 * they come from the hero.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Facades;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;

using Calnorex.Game;
using Calnorex.Game.Items;
using Calnorex.Game.Backend;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Events.Heroes;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Notifications;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Services;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tasks;
using Calnorex.Game.Tasks.Items;
using Calnorex.Game.UI.Parts.Cards;
using Calnorex.Game.View.Tooltips;

public class TownShogunAltarController : BuildingController
{
    HeroFacade heroFacade;
    ShogunFactory shogunFactory;
    InteractionManager interactionManager;
    BasicEventManager basicEventManager;
    UnitSettings unitSettings;

    Transform HeroContainer;
    Transform FXContainer;

    AvatarController hero;

    /// <summary>
    /// Acceleration is offered only while healing, even though WakingUp also accepts accelerate
    /// triggers.
    /// </summary>
    public override bool IsAccelerable
    {
        get
        {
            return IsHealing;
        }
    }

    /// <summary>
    /// Entering is refused only during WakingUp.
    /// </summary>
    public override bool IsEnterable
    {
        get
        {
            return !IsWakingUp;
        }
    }

    /// <summary>
    /// Adds WakingUp and Healing to whatever the base class already allows.
    /// </summary>
    public override bool CanAccelerate
    {
        get
        {
            return IsWakingUp|| IsHealing || base.CanAccelerate;
        }
    }

    /// <summary>
    /// Activation is allowed in Waiting, Awake or Ready; IsWaiting and IsReady come from the base
    /// class.
    /// </summary>
    public override bool CanActivate
    {
        get
        {
            return IsWaiting || IsAwake || IsReady;
        }
    }

    public bool IsWakingUp
    {
        get
        {
            return CurrentStateName == "WakingUp";
        }
    }

    public bool IsAwake
    {
        get
        {
            return CurrentStateName == "Awake";
        }
    }

    public bool IsHealing
    {
        get
        {
            return CurrentStateName == "Healing";
        }
    }

    /// <summary>
    /// These are the states before the hero is first usable; they decide which transition time
    /// ItemConfigured reads and where GetBuildingLevel takes the level from.
    /// </summary>
    bool IsInTutorialStates
    {
        get
        {
            return IsWaiting || IsWakingUp || IsAwake;
        }
    }

	private CompositeActorViewController HeroView
	{
		get { return hero.viewController as CompositeActorViewController; }
	}

	/// <summary>
	/// Starts from the info card's replacements and always overwrites "level" with the hero's
	/// level, whatever the current state.
	/// </summary>
	public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            var rep = CreateInfoCard().GetLocReplaceObject();
            rep["level"] = heroFacade.GetCurrentLevel();

            return rep;
        }
    }

    protected override void Init()
    {
        base.Init();

        heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
        shogunFactory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
        interactionManager = Context.Instance.GetObject<InteractionManager>("interactionManager");
        basicEventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
        unitSettings = (UnitSettings)SettingsModel.Instance.GetSettings<UnitSettings>();

        // Handlers are added here and removed in Removing.
        basicEventManager.AddHandler<EquipHeroEventArgs>(OnHeroEquipped);
        basicEventManager.AddHandler<CustomizeHeroEventArgs>(OnHeroCustomizationChanged);

        // The anchors must be looked up before CreateHero, which attaches the avatar to
        // HeroContainer.
        HeroContainer = viewController.GetAnchor("HeroContainer");
        FXContainer = viewController.GetAnchor("FXContainer");

        CreateHero();
    }

    protected override void ItemConfigured()
    {
        base.ItemConfigured();
        // In a tutorial state the total time is measured to the WakingUp transition; otherwise it
        // is measured to Healing.
        ProducingTotalTime = Facade.StateTransitionTimeById(Id, IsInTutorialStates ? "WakingUp" : "Healing");
    }

    /// <summary>
    /// Clears first, so only one FX prefab lives under FXContainer at a time; a name such as
    /// "LockedFX" loads "GamePrefabs/Buildings/ShogunAltarFX/LockedFX".
    /// </summary>
    void ShowFX(string fxName)
    {
        ClearFXs();
        GameObject fx = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Buildings/ShogunAltarFX/" + fxName)) as GameObject;
        UnityUtils.AttachToParent(fx.transform, FXContainer);
    }

    void ClearFXs()
    {
        UnityUtils.DestroyChildren(FXContainer);
    }

    /// <summary>
    /// The first frame shows the locked FX and the locked idle pose; "activate" then presses the
    /// altar.
    /// </summary>
    protected override void StateWaiting()
    {
        if (fsm.FirstTimeInState())
        {
            ShowFX("LockedFX");
            PlayAnimation("InitialIdleLock");
        }

        if (fsm.GetTrigger("activate"))
            Press();
    }

    /// <summary>
    /// WakingUp shows the healing FX but keeps the locked idle pose; it can be sped up either by a
    /// rewarded ad or by the facade's "accelerate" interaction.
    /// </summary>
    void StateWakingUp()
    {
        if (fsm.FirstTimeInState())
        {
            ShowFX("HealingFX");
            PlayAnimation("InitialIdleLock");
        }

        if (fsm.GetTrigger("accelerateByAds"))
            RewardingAdsFacade.DoRewardingAdsAction(Id);

        if (fsm.GetTrigger("accelerate"))
            Facade.TryInteract(Id, "accelerate");
    }

    /// <summary>
    /// Once awake, the avatar plays its normal idle, and "activate" presses the altar again, as in
    /// Waiting.
    /// </summary>
    void StateAwake()
    {
        if (fsm.FirstTimeInState())
        {
            ShowFX("ReadyFX");
            PlayAnimation("Idle");
        }

        if (fsm.GetTrigger("activate"))
            Press();
    } 

    /// <summary>
    /// The press is made once the camera has come to the altar; the camera is given back after
    /// it, as no popup opens to do so.
    /// </summary>
    void Press()
    {
        Facade.TryInteract(Id, "press");
        RestoreFocus();
    }

    /// <summary>
    /// In Ready, "activate" enters the hero facade through OnEnter rather than pressing.
    /// </summary>
    protected override void StateReady()
    {
        if (fsm.FirstTimeInState())
        {
            ShowFX("IdleFX");
            PlayAnimation("Idle");
        }

        if (fsm.GetTrigger("activate"))
            OnEnter();
    }

    /// <summary>
    /// Healing accepts acceleration and ads as WakingUp does, and also lets the player enter
    /// through the "enter" trigger.
    /// </summary>
    void StateHealing()
    {
        if (fsm.FirstTimeInState())
        {
            ShowFX("HealingFX");
            PlayAnimation("Healing");
        }

        if (fsm.GetTrigger("accelerate"))
            Facade.TryInteract(Id, "accelerate");

        if (fsm.GetTrigger("accelerateByAds"))
            RewardingAdsFacade.DoRewardingAdsAction(Id);

        if (fsm.GetTrigger("enter"))
            OnEnter();
    }          

    /// <summary>
    /// For example, in Awake this returns the building's own level, while in Ready or Healing it
    /// returns the hero's current level.
    /// </summary>
    protected override int GetBuildingLevel()
    {
		int level;

		if (IsInTutorialStates)
			level = base.GetBuildingLevel();
		else
        	level = heroFacade.GetCurrentLevel();

		return level;
    }

    /// <summary>
    /// Removes any existing avatar before building a new one, so a rebuild never leaves two avatars
    /// under HeroContainer; the factory receives the equipped items, the customization and the
    /// "Town" context.
    /// </summary>
    void CreateHero()
    {
        if (hero != null)
        {
            hero.Remove();
            hero = null;   
        }

        hero = shogunFactory.CreateController(heroFacade.GetEquippedEquipments(), heroFacade.GetCustomizationInfo(), "Town") as AvatarController;
        UnityUtils.AttachToParent(hero.gameObject.transform, HeroContainer);
    }

    /// <summary>
    /// Applies the current equipment and customization to the existing avatar view instead of
    /// rebuilding the avatar.
    /// </summary>
    private void ResetEquippedItems()
    {
		ShogunFactory.SetEquipments(hero.viewController as CompositeActorViewController, heroFacade.GetEquippedEquipments(), heroFacade.GetCustomizationInfo(), "Town");
    }

    /// <summary>
    /// Skipped while the avatar view is inactive, so a hidden altar does not try to animate it.
    /// </summary>
    void PlayAnimation(string animationName)
    {
		if (HeroView.isActiveAndEnabled)
			HeroView.PlayAnimation(animationName, 0f, 1f, 0f);
    }

    protected override void OnEnter()
    {
        heroFacade.Enter();
    }

    /// <summary>
    /// An equipment change re-dresses the existing avatar, whereas a customization change rebuilds
    /// it; in both cases the animation is replayed on the updated view.
    /// </summary>
    void OnHeroEquipped(object sender, EquipHeroEventArgs evt)
    {
        ResetEquippedItems();
        RefreshAnimation();
    }

    void OnHeroCustomizationChanged(object sender, CustomizeHeroEventArgs evt)
    {
        CreateHero();
        RefreshAnimation();
    }

    /// <summary>
    /// Any state other than Healing gets Idle here, including Waiting and WakingUp, whose state
    /// handlers otherwise show InitialIdleLock.
    /// </summary>
    void RefreshAnimation()
    {
        if (IsHealing)
            PlayAnimation("Healing");
        else
            PlayAnimation("Idle");      
    }

    /// <summary>
    /// Unsubscribes before base.Removing, so no equip or customization event reaches a removed
    /// altar.
    /// </summary>
    protected override void Removing()
    {
        // Null when the altar is removed before its Init has run.
        if (basicEventManager != null)
        {
            basicEventManager.RemoveHandler<EquipHeroEventArgs>(OnHeroEquipped);
            basicEventManager.RemoveHandler<CustomizeHeroEventArgs>(OnHeroCustomizationChanged);
        }
        base.Removing();
    }
}
