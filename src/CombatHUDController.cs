/*
 * Runs the combat HUD. It slides groups of anchored widgets on and off screen with position
 * tweens, and it enables the deploy, spell, start and defence buttons from the CombatManager
 * state. It opens card selector popups for units and spells, buying an out-of-stock card before
 * deploying or casting it. It also handles hero healing, the protection amulet, and confirmation
 * popups that pause the combat and later restore the pause state saved in pausedBeforePopup. Init
 * must fetch the services before any other method runs. Text values collect in replaceObj and go
 * to Locale on each refresh, and Removing undoes the handlers that Init registers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Calnorex.Game;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Facades.Spells;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Facades.Worlds;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Facades.Items;
using System.Linq;
using Calnorex.Commons.Events.States;
using Calnorex.Commons;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Injection;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Values;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Tasks;

public class CombatHUDController : UpdateableActor, IHUDController
{
	/// <summary>
	/// Length of every slide, passed to TweenPosition.Begin by CreateTween.
	/// </summary>
	private const float TWEEN_DURATION = 0.3f;
	/// <summary>
	/// Offset each anchor slides by when hidden; CreateTween multiplies it by a unit direction, so
	/// a left-sliding anchor moves by (-470, 0, 0).
	/// </summary>
	private const float HIDE_DISTANCE = 470.0f;
	public GameObject BackBtnContainer;
	public GameObject InfoBtnContainer;
	public GameObject ProtectionAmuletContainer;
	public GameObject ProtectionAmuletBtn;
	public GameObject ProtectionAmuletCostContainer;
	public GameObject ProtectionAmuletStockContainer;
	public GameObject ProtectionAmuletActive;
	public CombatHUDButton AddInfantryBtn;
	public CombatHUDButton AddSiegeBtn;
	public CombatHUDButton AddDragonBtn;
	public CombatHUDButton AddSummonBtn;
	public CombatHUDButton AddShogunBtn;
	public CombatHUDButton StartCombatBtn;
	public CombatHUDButton SetDefenseBtn;
	public GameObject ShogunEditButton;
	public GameObject ShogunReviveCostContainer;
	public GameObject StartCombatContainer;
	public GameObject SetDefenseContainer;
	public MultiplayerOpponentInfo MPOpponentInfo;
	public GameObject DefenseInfoContainer;
	public UISprite DefenseProgressBar;
	public CombatHUDRulesInfo RulesInfo;
	public UIToggle AutoCombatToggleBtn;
	public UIButton CombatSpeedBtn;
	public GameObject CombatSpeedContainerX1;
	public GameObject CombatSpeedContainerX2;
	public TurnsSequenceManager TurnsSequence;
	public CombatHUDButton SelectSpellBtn;
	public SelectedUnitInfo SelectedUnitInfo;
	public UIProgressBar SPBar;
	public SkillInfoTooltip skillInfoTooltip;
	public LocaleFiller Locale;

	private GameItemFacade itemFacade;
	private PopupManager popupManager;
	private CombatManager combatManager;
	private UnitFacade unitFacade;
	private SpellFacade spellFacade;
	private CombatFacade combatFacade;
	private RunesFacade runesFacade;
	private ArenaFacade arenaFacade;
	private TaskConfiguredManager taskConfiguredManager;
	private TutorialCombatReporter tutorialCombatReporter;
	private KeyController keyController;
	private BasicEventManager eventManager;
	private HeroFacade heroFacade;
	private UnitSettings unitSettings;
	private CombatViewSettings unitViewSettings;
	private ViewSettings viewSettings;
	protected ItemSortSettings itemSortSettings;
	private CharacterSelectorPopup charsPopup;
	/// <summary>
	/// Last applied card index per selector, so a selector reopens on the card last used;
	/// ResetForNewCombat sets all of these back to 0.
	/// </summary>
	private int infantryCardIndex;
	private int dragonCardIndex;
	private int siegeCardIndex;
	private int summonCardIndex;
	private SpellSelectorPopup spellsPopup;
	private int spellCardIndex;
	private HeroPopup heroPopup;
	private Item heroPedestal;
	/// <summary>
	/// Non-null only while the heal confirmation popup is open; the confirm and cancel handlers
	/// clear it, and HandleHeroStateChanged checks it.
	/// </summary>
	private ResurrectConfirmationPopup healHeroConfirmation;
	/// <summary>
	/// Set when the user confirms healing, so that HandleHeroStateChanged deploys the shogun once
	/// the hero becomes ready.
	/// </summary>
	private bool heroHealingAccelerated;
	/// <summary>
	/// Pause state saved before a popup forces a pause; the popup's accept and cancel handlers
	/// restore it.
	/// </summary>
	private bool pausedBeforePopup;
	/// <summary>
	/// These flags start false, so every group counts as shown until the first Hide; each show or
	/// hide method flips its flag only when it acts.
	/// </summary>
	private bool deployHidden;
	private bool fightingHidden;
	private bool hidden;
	/// <summary>
	/// Guards CreateTweens so the anchors' on-screen positions are captured once.
	/// </summary>
	private bool tweensCreated;
	/// <summary>
	/// Token values for Locale.Refresh; keys are only added or overwritten, so each refresh sends
	/// every value set so far.
	/// </summary>
	private Dictionary<string, object> replaceObj = new Dictionary<string, object>();
	/// <summary>
	/// While true, Updating polls the hero healing cost every frame; Init sets it and Updating
	/// clears it once the cost reaches zero.
	/// </summary>
	private bool updateHeroHealingCost = true;

	public GameObject PermanentTopLeftAnchor;
	public GameObject PermanentTopCenterAnchor;
	public GameObject PermanentCenterAnchor;

	public GameObject DeployingTopLeftAnchor;
	public GameObject DeployingTopCenterAnchor;
	public GameObject DeployingTopRightAnchor;
	public GameObject DeployingBottomLeftAnchor;
	public GameObject DeployingBottomCenterAnchor;

	public GameObject FightingTopLeftAnchor;
	public GameObject FightingTopCenterAnchor;
	public GameObject FightingTopRightAnchor;
	public GameObject FightingBottomLeftAnchor;
	public GameObject FightingBottomCenterAnchor;
	public GameObject FightingBottomRightAnchor;

	/// <summary>
	/// Built by CreateTweens: PlayForward slides an anchor off screen and PlayReverse brings it
	/// back.
	/// </summary>
	private UITweener permanentTopLeftTween;
	private UITweener permanentTopCenterTween;

	private UITweener deployingTopLeftTween;
	private UITweener deployingTopCenterTween;
	private UITweener deployingTopRightTween;
	private UITweener deployingBottomCenterTween;

	private UITweener fightingTopLeftTween;
	private UITweener fightingTopCenterTween;
	private UITweener fightingTopRightTween;
	private UITweener fightingBottomLeftTween;
	private UITweener fightingBottomCenterTween;
	private UITweener fightingBottomRightTween;

	public override bool RequiresContext {
		get { return false; }
	}

	public bool AnimateTransitions { get; set; }

	/// <summary>
	/// The Silence special rule disables spell selection.
	/// </summary>
	private bool SpellsForbidden {
		get { return combatManager.RulesManager.SpecialRule == SpecialRule.Silence; }
	}

	/// <summary>
	/// Under the Highlander rule a user may not field the same unit twice (see
	/// UnitAllowedByHighlanderRule).
	/// </summary>
	private bool HighlanderRuleActive {
		get { return combatManager.RulesManager.SpecialRule == SpecialRule.Highlander; }
	}

	/// <summary>
	/// Gets every service by name from the shared context and every settings object from
	/// SettingsModel; all later methods depend on these fields.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
		unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
		spellFacade = Context.Instance.GetObject<SpellFacade>("spellFacade");
		combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
		runesFacade = Context.Instance.GetObject<RunesFacade>("runesFacade");
		arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
		taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
		tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
		keyController = Context.Instance.GetObject<KeyController>("keyController");
		eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
		heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
		unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
		unitViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		itemSortSettings = SettingsModel.Instance.GetSettings<ItemSortSettings>();

		// The pedestal is read before the handler is registered because its Id keys the
		// state-change subscription; Removing unsubscribes with the same Id.
		heroPedestal = heroFacade.GetPedestal();
		eventManager.AddHandler<ChangeStateEventArgs>(HandleHeroStateChanged, heroPedestal.Id);
		eventManager.AddHandler<LevelUpEventArgs>(HandleLevelUp);

		// Cost polling is needed only while the hero is awake but still recovering.
		updateHeroHealingCost = heroFacade.IsHeroAwake() && !heroFacade.IsHeroReady();

		keyController.OnEscapePressed.AddHandler(EscapePressed);

		// UpdateShogunBtn reads combatManager and heroFacade, so it must come after the fetches
		// above.
		UpdateShogunBtn();
	}

	public void UpdateDefenseProgressBar(float armyPower)
	{
		// Fraction of the top army power limit, e.g. 500 / 2000 = 0.25 of the bar.
		DefenseProgressBar.fillAmount = armyPower / UnitSettings.GetLastPowerArmyLimit();
	}

	/// <summary>
	/// Hides with animation on and clears the remembered card positions, then syncs the toggle,
	/// rule info, turn sequence, SP bar and hero edit button with the new combat.
	/// </summary>
	public void ResetForNewCombat()
	{
		AnimateTransitions = true;
		Hide();

		infantryCardIndex = 0;
		dragonCardIndex = 0;
		siegeCardIndex = 0;
		summonCardIndex = 0;
		spellCardIndex = 0;

		SetAutoCombatState(combatManager.AutoCombat);

		RulesInfo.ResetForNewCombat();
		TurnsSequence.ResetForNewCombat();

		UpdateSPBar();
		UpdateEditHeroState();
	}

	public void SetAutoCombatState(bool autoCombat)
	{
		// Only updates the toggle's look; ToggleAutoCombatPressed is what pushes a value into the
		// combat.
		AutoCombatToggleBtn.Set(autoCombat);
	}

	public void UpdateShogunBtn()
	{
		UpdateEditHeroState();
		AddShogunBtn.SetNameReplace(heroFacade.GetCustomizationInfo().GetNameReplace());
		AddShogunBtn.UpdateIcon();
	}

	/// <summary>
	/// Each deploy button is marked forbidden when the combat rules reject its tag.
	/// </summary>
	public void UpdateDeployBtnsAvailable()
	{
		AddInfantryBtn.SetForbidden(!IsTagAllowedByRules("troop"));
		AddSiegeBtn.SetForbidden(!IsTagAllowedByRules("warMachinery"));
		AddDragonBtn.SetForbidden(!IsTagAllowedByRules("dragon"));
		AddSummonBtn.SetForbidden(!IsTagAllowedByRules("summon"));
		AddShogunBtn.SetForbidden(!IsTagAllowedByRules("hero"));
	}

	private void UpdateEditHeroState()
	{
		// Shown when deploying a defence in a combat with mission data, or when deploying normally
		// with heroes allowed and the hero awake and ready.
		ShogunEditButton.SetActive(((combatManager.MissionData != null) && combatManager.DeployingDefense) ||
			(combatManager.State == CombatState.Deploying && IsTagAllowedByRules("hero") && heroFacade.IsHeroAwake() && heroFacade.IsHeroReady()));
	}

	private bool IsTagAllowedByRules(string type)
	{
		// With no rules manager every tag counts as allowed.
		return combatManager.RulesManager == null || combatManager.RulesManager.TagAllowed(type);
	}

	public void RoundStarted()
	{
		TurnsSequence.RoundStarted();
		UpdateSpellButtonEnabled();
	}

	public void SquadStartedAttack()
	{
	}

	public void SquadEndedAttack()
	{
	}

	public void PlayerTurnEnded(Team side)
	{
		// The turn sequence receives the team as its enum name string.
		TurnsSequence.TurnEnded( side.ToString( ) );
	}

	public void SquadDied(CombatSquad squad)
	{
		TurnsSequence.SquadDied(squad);
	}

	public void UpdateCombatSpeed()
	{
		// Exactly one of the two speed indicators is active.
		CombatSpeedContainerX1.SetActive(!combatManager.IsCombatAccelerated);
		CombatSpeedContainerX2.SetActive(combatManager.IsCombatAccelerated);
	}

	private void RefreshTexts()
	{
		Locale.Refresh(replaceObj);
	}

	/// <summary>
	/// Builds the unit cards for one unit type and opens the shared selector, or shows an "OutOf"
	/// message, e.g. "OutOfInfantry", when the type has no unlocked or stocked codes.
	/// </summary>
	private void ShowUnitsPopup(UnitFacade.UnitType unitType, int cardIndex, Action<ICard> OnApplyHandler)
	{
		// A second press while this selector is already on screen does nothing.
		if (popupManager.IsShowingPopup && popupManager.Current == charsPopup)
			return;
		List<int> unitCodes = GetAvailableUnitCodes(unitType);
		if(unitCodes.Count > 0)
		{
			unitCodes.Sort(CardsSorter);

			// The selector survives closing (DontDestroyOnClose), so later opens reuse it after
			// clearing its old cards.
			if( charsPopup == null )
			{
				charsPopup = popupManager.Create<CharacterSelectorPopup>( "CharSelector", null );
				charsPopup.DontDestroyOnClose = true;
			}
			else charsPopup.ClearModels( );

			// Handlers are reassigned on every open because the same popup serves all four unit
			// types and DeploySquad clears OnApply.
			charsPopup.OnApply = OnApplyHandler;
			charsPopup.OnClosed = OnUnitsPopupClosed;

			foreach(var unitCode in unitCodes)
			{
				var unitDef = unitSettings.GetUnitDefinition(unitCode);
				var viewDefinition = itemFacade.GetViewDefinition(unitCode);
				var quantity = combatManager.AvailableArmy.GetQuantity(unitCode);
				var mighNotBeAllowed = !UnitTypeAllowedByRules(unitDef.Code);
				// A card the rules reject is Forbidden; otherwise it is Buy with no stock and Use
				// with stock, e.g. quantity 0 gives Buy.
				StockableCardMode cardMode = mighNotBeAllowed ? StockableCardMode.Forbidden :
					(quantity <= 0 ? StockableCardMode.Buy : StockableCardMode.Use);
				charsPopup.AddCardModel(
					new CombatUnitCardModel( unitDef, viewDefinition, Team.Blue,
					ButtonType.Deploy, cardMode, combatManager));
			}

			charsPopup.InitialCardIndex = cardIndex;
			popupManager.Show( charsPopup );
			// Lets NGUI recompute the panel that the reused popup's widgets belong to.
			NGUITools.MarkParentAsChanged( charsPopup.gameObject );

			tutorialCombatReporter.UnitsCardsShown(unitType);
		}
		else
		{
			ShowFlyingMessage("OutOf"+unitType, Vector3.zero);
		}
	}

	/// <summary>
	/// Destroys the kept-alive selector; Removing calls it so the popup does not outlive the HUD.
	/// </summary>
	public void RemoveCharacterSelectorPopup()
	{
		if(charsPopup != null)
		{
			charsPopup.Remove();
			charsPopup = null;
		}
	}

	/// <summary>
	/// Unlike the unit selector, any previous spell popup is removed and a new one created on each
	/// open; when no spell codes are available nothing is shown.
	/// </summary>
	private void ShowSpellsPopup(int cardIndex)
	{
		if (popupManager.IsShowingPopup && popupManager.Current == spellsPopup)
			return;
		List<int> spellCodes = combatManager.GetAvailableSpellCodes();
		if(spellCodes.Count > 0)
		{
			spellCodes.Sort(CardsSorter);

			if( spellsPopup != null )
			{
				spellsPopup.Remove( );
				spellsPopup = null;
			}
			spellsPopup = popupManager.Create<SpellSelectorPopup>( "SpellSelector", null );

			spellsPopup.OnApply = HandleOnApplySpellCard;
			spellsPopup.OnClosed = OnSpellsPopupClosed;

			foreach(var spellCode in spellCodes)
			{
				var viewDefinition = itemFacade.GetViewDefinition(spellCode);
				var quantity = combatManager.AvailableSpells.GetQuantity(spellCode);

				spellsPopup.AddCardModel(
					new CombatSpellCardModel(spellCode, viewDefinition,
					quantity <= 0 ? StockableCardMode.Buy : StockableCardMode.Use, ButtonType.Cast, combatManager));
			}
			spellsPopup.InitialCardIndex = cardIndex;
			popupManager.Show( spellsPopup );

			tutorialCombatReporter.SpellCardsShown();
		}
	}

	/// <summary>
	/// Orders codes by ascending sort index from ItemSortSettings, e.g. indices 3 and 7 give -4, so
	/// the first code comes first.
	/// </summary>
	private int CardsSorter(int codeA, int codeB)
	{
		var sortA = itemSortSettings.GetItemSort(codeA).Index;
		var sortB = itemSortSettings.GetItemSort(codeB).Index;
		return sortA - sortB;
	}

	/// <summary>
	/// Rejects a unit already fielded when the Highlander check applies; otherwise it remembers the
	/// chosen card position for the next open and deploys. The siege, dragon and summon handlers
	/// below differ only in the index they store.
	/// </summary>
	private void HandleOnApplyInfantryCard(ICard card)
	{
		var unitCard = (UnitCardModel) card;
		if(UnitAllowedByHighlanderRule(unitCard.ItemCode))
		{
			infantryCardIndex = charsPopup.CardIndex;
			ApplyUnitCard(unitCard);
		}
		else ShowHighlanderRuleMessage();
	}

	private void HandleOnApplySiegeCard(ICard card)
	{
		var unitCard = (UnitCardModel) card;
		if(UnitAllowedByHighlanderRule(unitCard.ItemCode))
		{
			siegeCardIndex = charsPopup.CardIndex;
			ApplyUnitCard(unitCard);
		}
		else ShowHighlanderRuleMessage();
	}

	private void HandleOnApplyDragonCard(ICard card)
	{
		var unitCard = (UnitCardModel) card;
		if(UnitAllowedByHighlanderRule(unitCard.ItemCode))
		{
			dragonCardIndex = charsPopup.CardIndex;
			ApplyUnitCard(unitCard);
		}
		else ShowHighlanderRuleMessage();
	}

	private void HandleOnApplySummonCard(ICard card)
	{
		var unitCard = (UnitCardModel) card;
		if(UnitAllowedByHighlanderRule(unitCard.ItemCode))
		{
			summonCardIndex = charsPopup.CardIndex;
			ApplyUnitCard(unitCard);
		}
		else ShowHighlanderRuleMessage();
	}

	private bool HasUnitStock(int unitCode)
	{
		return combatManager.AvailableArmy.GetQuantity(unitCode) > 0;
	}

	/// <summary>
	/// Deploys from stock directly; without stock it asks the unit facade to buy, and deployment
	/// waits for the purchase callback.
	/// </summary>
	private void ApplyUnitCard(UnitCardModel card)
	{
		var buyNeeded = !HasUnitStock(card.ItemCode);
		if (buyNeeded)
		{
			unitFacade.TryBuyUnit(card.ItemCode, (success) => BuyUnitCallback(success, card));
		}
		else
		{
			DeploySquad(card, false);
		}
	}

	/// <summary>
	/// A failed purchase deploys nothing and leaves the selector open.
	/// </summary>
	private void BuyUnitCallback(bool success, UnitCardModel card)
	{
		if (success)
		{
			DeploySquad(card, true);
		}
	}

	/// <summary>
	/// Clears OnApply, adds the squad for the user's side with the card's level, equipped runes and
	/// customization, then closes the selector; ShowUnitsPopup sets OnApply again on the next open.
	/// </summary>
	private void DeploySquad(UnitCardModel card, bool ignoreStock)
	{
		charsPopup.OnApply = null;
		combatManager.AddSquad(card.ItemCode, card.UnitLevel, combatManager.User.Side, runesFacade.GetEquippedRuneEquipments(card.ItemCode), unitFacade.GetCustomizationInfo(card.ItemCode), card.UnitTeam,
			ignoreStock, true, 0, null, null);
		charsPopup.Close();
	}

	private void OnUnitsPopupClosed()
	{
		charsPopup.OnClosed = null;
		tutorialCombatReporter.UnitsCardsClosed();
	}

	/// <summary>
	/// When deploying a defence, stock and readiness are not checked; otherwise the shogun needs
	/// stock and a ready hero, and the heal offer is shown instead.
	/// </summary>
	private void TryDeployShogun()
	{
		if (combatManager.DeployingDefense || (HasUnitStock(unitSettings.ShogunDefinition.Code) && heroFacade.IsHeroReady()))
		{
			combatManager.AddUserShogunSquad(false, true, null);
		}else
		{
			ShowHealHeroPopup();
		}
	}

	/// <summary>
	/// Shows the heal offer only while the hero is not ready and the pedestal has an "accelerate"
	/// speed-up with a positive quantity; otherwise the press does nothing.
	/// </summary>
	private void ShowHealHeroPopup()
	{
		if (!heroFacade.IsHeroReady())
		{
			ItemInfo itemInfo = itemFacade.GetSpeedUpItemInfo(heroPedestal.Id, "accelerate");
			if (itemInfo != null && itemInfo.quantity > 0)
			{
				// Saves the current pause state before pausing, so both popup answers can restore
				// it.
				pausedBeforePopup = combatManager.CombatPaused;
				combatManager.Paused = true;
				heroHealingAccelerated = false;

				ViewDefinition viewDefinition = viewSettings.GetViewDefinition(heroFacade.GetHeroCode());
				RarityCategory rarity = heroFacade.GetUserHeroRarity();

				healHeroConfirmation = popupManager.Create<ResurrectConfirmationPopup>("Combat/ResurrectPopup", null);
				healHeroConfirmation.SetData(
					viewDefinition,
					itemInfo,
					rarity,
					heroFacade.GetCustomizationInfo().GetNameReplace(),
					true,
					OnConfirmHealHero,
					OnCancelHealHero
				);

				popupManager.Show(healHeroConfirmation);
			}
		}
	}

	private void OnConfirmHealHero()
	{
		// The flag makes HandleHeroStateChanged deploy the shogun once the speed-up makes the hero
		// ready.
		heroHealingAccelerated = true;
		healHeroConfirmation = null;
		itemFacade.TryInteract(heroPedestal.Id, "accelerate");
		combatManager.Paused = pausedBeforePopup;
	}

	private void OnCancelHealHero()
	{
		healHeroConfirmation = null;
		combatManager.Paused = pausedBeforePopup;
	}

	private void OnShogunCardClosed()
	{
		charsPopup.OnClosed = null;
		tutorialCombatReporter.ShogunPopupClosed();
	}

	private void HandleOnApplyShogun()
	{
		heroPopup.Close();
	}

	private void OnShogunPopupClosed()
	{
		heroPopup.OnClosed = null;
	}

	private void HandleOnApplySpellCard(ICard card)
	{
		// Spells have no Highlander check; the card position is saved before any purchase, so it
		// is kept even if the purchase fails.
		var spellCard = (CombatSpellCardModel) card;
		spellCardIndex = spellsPopup.CardIndex;
		var buyNeeded = !HasSpellStock(spellCard.ItemCode);
		if( buyNeeded )
		{
			// On a failed purchase nothing is selected and the popup stays open.
			spellFacade.TryBuySpell( spellCard.ItemCode, (success) => BuySpellCallback(success, spellCard));
		}
		else
		{
			SelectSpell( spellCard, false);
		}
	}

	private void BuySpellCallback(bool success, CombatSpellCardModel card)
	{
		if (success)
		{
			SelectSpell(card, true);
		}
	}

	private void SelectSpell(CombatSpellCardModel spellCard, bool ignoreStock)
	{
		// OnApply is cleared before selection; ShowSpellsPopup creates a fresh popup with new
		// handlers on the next open.
		spellsPopup.OnApply = null;
		combatManager.SelectSpell( combatManager.User.Side, spellCard.ItemCode );
		// Refreshes the spell button from the manager's new state before the popup closes.
		UpdateSpellButtonEnabled();
		
		spellsPopup.Close();
	}

	private void OnSpellsPopupClosed()
	{
		spellsPopup.OnClosed = null;
		tutorialCombatReporter.SpellCardsClosed( );
	}

	private bool UnitTypeAllowedByRules(int unitCode)
	{
		// Checks all view tags of the unit at once, whereas the deploy buttons check one type tag.
		var viewDefinition = unitViewSettings.GetUnitViewDefinition(unitCode);
		return combatManager.RulesManager.TagsAllowed(viewDefinition.Tags);
	}

	public void ShowFlyingMessage(string messageId, Vector3 hudPosition)
	{
		// Runs the configured task "LevitateHUDNotificationLabel" in the "Combat" group, passing
		// the position, the message and mode ids, and the front 3D layer the label is placed
		// under.
		var front3DLayer = CameraControllerProxy.Instance.GetLayerManager().front3DPanel.transform;
		var data = new Dictionary<string, object>();
		data.Add("messageId", messageId);
		data.Add("modeId", "CombatMode");
		taskConfiguredManager.Execute("LevitateHUDNotificationLabel", new Tuple<Vector3, Dictionary<string, object>, Transform>(hudPosition, data, front3DLayer), "Combat" );
	}

	/// <summary>
	/// The amulet area exists only in multiplayer, its button only while deploying before use, and
	/// the active mark only after use.
	/// </summary>
	private void UpdateProtectionAmuletState()
	{
		ProtectionAmuletContainer.SetActive(combatManager.MultiplayerCombat);
		ProtectionAmuletBtn.SetActive(combatManager.State == CombatState.Deploying && !combatManager.UsedProtectionAmulet);
		ProtectionAmuletActive.SetActive(combatManager.UsedProtectionAmulet);
		// With no amulets in stock the cost shows (token amuletCost); otherwise the stock count
		// shows, e.g. 2 sets amuletStock to 2.
		if(combatManager.MultiplayerCombat && !combatManager.UsedProtectionAmulet)
		{
			var amuletsCount = arenaFacade.GetProtectionAmuletsCount();
			ProtectionAmuletStockContainer.SetActive(amuletsCount > 0);
			ProtectionAmuletCostContainer.SetActive(amuletsCount <= 0);
			if(amuletsCount <= 0)
			{
				replaceObj["amuletCost"] = arenaFacade.GetProtectionAmuletCost().quantity;
			}
			else
			{
				replaceObj["amuletStock"] = amuletsCount;
			}
			RefreshTexts();
		}
	}

	public void UpdateCombatType()
	{
		// Exactly one of Start and Set Defence is shown, chosen by whether a defence is being
		// deployed.
		StartCombatContainer.SetActive(!combatManager.DeployingDefense);
		SetDefenseContainer.SetActive(combatManager.DeployingDefense);

		DefenseInfoContainer.SetActive(combatManager.DeployingDefense);
		MPOpponentInfo.gameObject.SetActive(combatManager.ShouldShowOpponentPlayerInfo);
		InfoBtnContainer.SetActive(true);
		// Back is hidden only while deploying a defence with no units placed.
		BackBtnContainer.SetActive(!combatManager.DeployingDefense || combatManager.User.Units.Count > 0);

		SelectSpellBtn.SetForbidden(SpellsForbidden);
		// The spell button is shown only outside multiplayer when spells are available; it is also
		// marked forbidden under Silence.
		SelectSpellBtn.gameObject.SetActive(!combatManager.MultiplayerCombat && combatManager.GetAvailableSpellCodes().Count > 0);

		UpdateProtectionAmuletState();
	}

	public void UpdateDeploymentButtonsEnabled()
	{
		// A missing SquadsManager counts as not idle, so Start and Set Defence stay disabled until
		// one exists and no squad is moving.
		var squadsIdle = combatManager.SquadsManager != null && !combatManager.SquadsManager.SquadMoving;
		// Start needs the Deploying state and at least one placed unit.
		var enabled = combatManager.State == CombatState.Deploying && combatManager.User.Units.Count > 0 && squadsIdle;
		StartCombatBtn.SetEnabled(enabled);
		SetDefenseBtn.SetEnabled(enabled);

		AddInfantryBtn.SetEnabled(combatManager.State == CombatState.Deploying && HasUnitAvailable(UnitFacade.UnitType.Infantry));
		AddSiegeBtn.SetEnabled(combatManager.State == CombatState.Deploying && HasUnitAvailable(UnitFacade.UnitType.Siege));
		AddDragonBtn.SetEnabled(combatManager.State == CombatState.Deploying && HasUnitAvailable(UnitFacade.UnitType.Dragon));
		AddSummonBtn.SetEnabled(combatManager.State == CombatState.Deploying && HasUnitAvailable(UnitFacade.UnitType.Summon));
		// The shogun button needs an awake hero that is not already deployed; stock and readiness
		// are checked only when it is pressed.
		AddShogunBtn.SetEnabled(combatManager.State == CombatState.Deploying && heroFacade.IsHeroAwake() && !combatManager.UserHasShogunDeployed);
		
		UpdateHeroHealingCostState();
	}

	/// <summary>
	/// True only in normal (non-defence) deployment with heroes allowed and the hero awake, not
	/// ready and not yet deployed.
	/// </summary>
	private bool IsHeroHealable
	{
		get
		{
			return (combatManager != null && combatManager.State == CombatState.Deploying && !combatManager.DeployingDefense && IsTagAllowedByRules("hero") &&
				heroFacade.IsHeroAwake() && !heroFacade.IsHeroReady() && !combatManager.UserHasShogunDeployed);
		}
	}

	private void UpdateHeroHealingCostState()
	{
		if (ShogunReviveCostContainer != null)
		{
			// The cost box shows only while healing applies and still has a positive price.
			ShogunReviveCostContainer.SetActive(IsHeroHealable && GetHeroHealingCost() > 0);
		}
	}
	
	private void UpdateHeroHealingButtonCost(int healingCost)
	{
		if (IsHeroHealable)
		{
			// Writes the cost token only while healing applies, so the text stops changing once it
			// no longer does.
			replaceObj["heroHealCost"] = healingCost;
			RefreshTexts();
		}
	}

	private int GetHeroHealingCost()
	{
		// Current price of the "accelerate" speed-up on the hero pedestal.
		return itemFacade.GetSpeedUpCost(heroPedestal.Id, "accelerate");
	}

	/// <summary>
	/// Handles state changes of the hero pedestal, and only during normal deployment.
	/// </summary>
	private void HandleHeroStateChanged(object sender, ChangeStateEventArgs evt)
	{
		if (combatManager.State == CombatState.Deploying && !combatManager.DeployingDefense)
		{
			if(heroFacade.IsHeroReady())
			{
				UpdateHeroHealingCostState();
				// Stock is added before TryDeployShogun because that method requires shogun stock.
				AddShogunArmyStock();
				// Auto-deploys if the user confirmed healing or the heal offer is still open when
				// the hero becomes ready.
				if (heroHealingAccelerated || healHeroConfirmation != null)
				{
					heroHealingAccelerated = false;
					TryDeployShogun();
				}
				if (healHeroConfirmation != null)
				{
					// An offer left open is closed through its cancel path.
					healHeroConfirmation.CancelPressed();
				}
			}
			UpdateEditHeroState();
		}
	}

	private void AddShogunArmyStock() {
		// Adds at most one shogun to stock, and none once the shogun is deployed.
		if(!HasUnitStock(unitSettings.ShogunDefinition.Code) && !combatManager.UserHasShogunDeployed) {
			combatManager.AvailableArmy.Add(unitSettings.ShogunDefinition.Code, 1);
		}
	}

	private bool HasUnitAvailable(UnitFacade.UnitType unitType)
	{
		return GetAvailableUnitCodes(unitType).Count > 0;
	}

	private List<int> GetAvailableUnitCodes(UnitFacade.UnitType unitType)
	{
		// Unlocked codes of the type, plus stocked codes of the type not already listed, e.g.
		// unlocked [10, 11] and stocked [11, 12] give [10, 11, 12].
		var unlockedUnitCodes = unitFacade.FilterUnitCodes(combatFacade.GetUnlockedUnits (), unitType);
		var availableUnitCodes = new List<int>(unlockedUnitCodes);
		foreach(var unitCode in GetStockedCodes(unitType))
			if(!availableUnitCodes.Contains(unitCode))
				availableUnitCodes.Add(unitCode);
		return availableUnitCodes;
	}

	private List<int> GetStockedCodes(UnitFacade.UnitType unitType)
	{
		return new List<int>(unitFacade.FilterUnitCodes(combatManager.AvailableArmy.Keys, unitType));
	}

	private bool HasSpellStock(int spellCode)
	{
		return combatManager.AvailableSpells.GetQuantity(spellCode) > 0;
	}

	public void UpdateSpellButtonEnabled()
	{
		// Enabled only during a manual fight on the user's turn, with no spell cast yet and at
		// least one spell available.
		SelectSpellBtn.SetEnabled(combatManager.State == CombatState.Fighting && 
			!combatManager.AutoCombat && combatManager.PlayingUserTurn && !combatManager.User.CastedSpell &&
			combatManager.GetAvailableSpellCodes().Count > 0);
	}

	public void UpdateSPBar()
	{
		// Bar fill and the sp / maxSp text tokens are updated together.
		SPBar.value = combatManager.User.SpRatio;
		replaceObj["sp"] = combatManager.User.Sp;
		replaceObj["maxSp"] = combatManager.User.MaxSp;
		RefreshTexts();
	}

	public void SetMultiplayerInfo(ArenaPlayer opponent)
	{
		MPOpponentInfo.SetOpponent(opponent);
		replaceObj["opponentName"] = opponent.Nickname;
		RefreshTexts();
	}

	public void UpdateDefenseInfo(ArmyMetadata defenseNameData)
	{
		replaceObj["armyPower"] = defenseNameData.Level;
		// The army type is shown capitalized.
		replaceObj["armyType"] = StringUtils.Capitalize(defenseNameData.Type);
		RefreshTexts();
	}

	/// <summary>
	/// Presses are ignored while the HUD is hidden; when the unit limit is reached a message shows;
	/// a forbidden tag opens nothing. The other unit buttons follow the same pattern.
	/// </summary>
	public void AddInfantryPressed()
	{
		if(IsVisible())
		{
			if(combatManager.CanUserAddUnits)
			{
				if(IsTagAllowedByRules("troop"))
					ShowUnitsPopup(UnitFacade.UnitType.Infantry, infantryCardIndex, HandleOnApplyInfantryCard);
			}
			else ShowMaxUnitsMessage();
		}
	}

	public void AddSiegePressed()
	{
		if(IsVisible())
		{
			if(combatManager.CanUserAddUnits)
			{
				if(IsTagAllowedByRules("warMachinery"))
					ShowUnitsPopup(UnitFacade.UnitType.Siege, siegeCardIndex, HandleOnApplySiegeCard);
			}
			else ShowMaxUnitsMessage();
		}
	}

	public void AddDragonPressed()
	{
		if(IsVisible())
		{
			if(combatManager.CanUserAddUnits)
			{
				if(IsTagAllowedByRules("dragon"))
					ShowUnitsPopup(UnitFacade.UnitType.Dragon, dragonCardIndex, HandleOnApplyDragonCard);
			}
			else ShowMaxUnitsMessage();
		}
	}

	public void AddSummonPressed()
	{
		if(IsVisible())
		{
			if(combatManager.CanUserAddUnits)
			{
				if(IsTagAllowedByRules("summon"))
					ShowUnitsPopup(UnitFacade.UnitType.Summon, summonCardIndex, HandleOnApplySummonCard);
			}
			else ShowMaxUnitsMessage();
		}
	}

	public void AddShogunPressed()
	{
		if (IsVisible())
		{
			if(combatManager.CanUserAddUnits)
			{
				// The shogun also needs an awake hero; readiness and stock are handled by
				// TryDeployShogun.
				if (IsTagAllowedByRules("hero") && heroFacade.IsHeroAwake())
				{
					TryDeployShogun();
				}
			}
			else ShowMaxUnitsMessage();
		}
	}

	public void EditShogunPressed()
	{
		if (IsVisible() && IsTagAllowedByRules("hero") && heroFacade.IsHeroAwake()) {
			ShowConfigureHeroPopup();
		}
	}

	private void ShowConfigureHeroPopup()
	{
		// Both apply and close call UpdateUserHero, which shows the HUD and refreshes the deployed
		// shogun.
		HeroPopup popup = popupManager.Create<HeroPopup>("Hero/HeroPopup", null);
		popup.OnApply = UpdateUserHero;
		popup.OnClosed = UpdateUserHero;
		popupManager.Show(popup);
	}

	private void UpdateUserHero()
	{
		Show();
		combatManager.UpdateUserShogun();
	}

	public void SelectSpellPressed()
	{		
		if (IsVisible() && !SpellsForbidden)
		{
			ShowSpellsPopup(spellCardIndex);
		}
	}

	public void ToggleAutoCombatPressed()
	{
		if (combatManager != null)
		{
			combatManager.SetAutoCombat(AutoCombatToggleBtn.value);
			tutorialCombatReporter.AutoCombatStateChanged(combatManager.AutoCombat);
		}
	}

	private bool UnitAllowedByHighlanderRule(int unitCode)
	{
		// Any unit may be added in a single-player, non-defence combat without Highlander;
		// otherwise only a unit the user's side does not already have, e.g. code 5 is refused in
		// multiplayer if a squad of code 5 is placed.
		return ((!combatManager.MultiplayerCombat && !combatManager.DeployingDefense && !HighlanderRuleActive) ||
			!combatManager.HasUnit(unitCode, combatManager.User.Side));
	}

	/// <summary>
	/// Pairwise check of the placed units: two distinct units with the same code fail it, and an
	/// empty army passes.
	/// </summary>
	private bool DefenseSetAllowedByHighlanderRule()
	{
		// No existen unidades repetidas
		foreach(var possibleDuplicate in combatManager.User.Units)
			foreach(var otherUnit in combatManager.User.Units)
				if(possibleDuplicate.Definition.Code == otherUnit.Definition.Code && possibleDuplicate != otherUnit)
					return false;
		return true;
	}

	private bool OriginalDefenseAllowedByHighlanderRule()
	{
		// Same duplicate check on the saved arena defence.
		var originalDefense = arenaFacade.GetDefense();
		// No existen unidades repetidas
		foreach(var possibleDuplicate in originalDefense.Units)
			foreach(var otherUnit in originalDefense.Units)
				if(possibleDuplicate.Code == otherUnit.Code && possibleDuplicate != otherUnit)
					return false;
		return true;
	}

	private void ShowHighlanderRuleMessage()
	{
		ShowFlyingMessage("HighlanderRule", Vector3.zero);
		tutorialCombatReporter.HighlanderRuleActive();
	}

	private void ShowMaxUnitsMessage()
	{
		ShowFlyingMessage("MaxUnits", Vector3.zero);
		tutorialCombatReporter.MaxUnitsDeploymentReached();
	}

	public void StartCombatPressed()
	{
		if (IsVisible())
		{
			// With more than one wave and fewer units than the maximum, a warning asks first, e.g.
			// 3 waves with 4 of 6 units placed.
			if(combatManager.RulesManager.WavesCount > 1 && combatManager.User.Units.Count < combatManager.MaxUnitsCount)
			{
				ShowFewDeployedUnitsPopup();
			}
			else
			{
				combatManager.StartFight();
			}
		}
	}

	public void SetDefensePressed()
	{
		if (IsVisible())
		{
			// Duplicate units in a defence block saving it and show the Highlander message.
			if(DefenseSetAllowedByHighlanderRule())
				combatManager.SetDefense();
			else ShowHighlanderRuleMessage();
		}
	}

	private void TryShowAbandon()
	{
		// Does nothing once the combat is complete, or outside the Deploying and Fighting states.
		if(!combatManager.IsCombatCompleted())
		{
			if (combatManager.State == CombatState.Deploying || combatManager.State == CombatState.Fighting)
			{
				// While editing a defence whose saved version breaks Highlander, leaving is
				// refused with the rule message.
				if(combatManager.DeployingDefense && combatManager.State == CombatState.Deploying &&
					!OriginalDefenseAllowedByHighlanderRule())
				{
					ShowHighlanderRuleMessage();
				}
				else ShowAbandonCombatPopup();
			}
		}
	}

	public void EscapePressed(object sender, EventArgs evt )
	{
		WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher> ("worldSwitcher");
		// Escape is ignored during world transitions.
		if (!worldSwitcher.IsTransitioning)
			TryShowAbandon();
	}

	public void BackPressed()
	{
		if (IsVisible())
			TryShowAbandon();
	}

	public void InfoPressed()
	{
		if(IsVisible() && !combatManager.IsCombatCompleted( ))
			ShowCategoriesPopup();
	}

	public void CombatSpeedPressed()
	{
		if(IsVisible())
		{
			combatManager.ChangeCombatSpeed();
		}
	}

	private void ShowConfirmationPopup(string messageId, Action onAccept, Action onCancel)
	{
		// Every confirmation pauses the combat after saving its pause state; both the accept and
		// cancel handlers restore it.
		pausedBeforePopup = combatManager.CombatPaused;
		combatManager.Paused = true;
		var popup = popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup", null);
		popup.SetData(ConfirmationLayout.TwoButtons, onAccept, onCancel);
		popup.SetMessageId(messageId);
		popupManager.Show(popup);
	}

	private void ShowAbandonCombatPopup()
	{		
		// The message depends on phase and role: deploy versus arena defence while deploying, and
		// combat versus tower defence while fighting.
		var abandonMessageId = combatManager.State == CombatState.Deploying ?
			(!combatManager.DeployingDefense ? "QuitDeploy" : "QuitArenaDefense") :
			(!combatManager.Defending ? "QuitCombat" : "QuitTowerDefense");
		ShowConfirmationPopup(abandonMessageId, OnConfirmAbandon, OnCancelAbandon);
	}

	private void OnConfirmAbandon()
	{
		combatManager.Paused = pausedBeforePopup;
		combatManager.AbandonCombat();
	}

	private void OnCancelAbandon()
	{
		combatManager.Paused = pausedBeforePopup;
	}

	private void ShowFewDeployedUnitsPopup()
	{
		ShowConfirmationPopup("WaveWarning", OnConfirmFewDeployedUnits, OnCancelFewDeployedUnits);
	}

	private void OnConfirmFewDeployedUnits()
	{
		combatManager.Paused = pausedBeforePopup;
		combatManager.StartFight();
	}

	private void OnCancelFewDeployedUnits()
	{
		combatManager.Paused = pausedBeforePopup;
	}

	private void ShowCategoriesPopup()
	{
		pausedBeforePopup = combatManager.CombatPaused;
		combatManager.Paused = true;
		CategoriesPopup popup = popupManager.Create<CategoriesPopup>("Combat/CategoriesPopup", null);
		// The pause is restored when the popup finishes closing.
		popup.OnDoneClosing = OnCategoriesPopupClosed;
		popupManager.Show(popup);
	}

	private void OnCategoriesPopupClosed()
	{
		combatManager.Paused = pausedBeforePopup;
	}
	
	public void ProtectionAmuletBtnPressed()
	{
		ShowConfirmationPopup("ActivateAmulet", OnConfirmActivateAmulet, OnCancelActivateAmulet);
	}

	private void OnConfirmActivateAmulet()
	{
		// The pause is restored before buying; with no amulets in stock one is bought, and it is
		// activated only if the purchase succeeds.
		combatManager.Paused = pausedBeforePopup;
		if(arenaFacade.GetProtectionAmuletsCount() <= 0)
		{
			arenaFacade.TryBuyProtectionAmulet(OnBuyAmuletComplete);
		}
		else
		{
			ActivateProtectionAmulet();
		}
	}

	private void OnCancelActivateAmulet()
	{
		combatManager.Paused = pausedBeforePopup;
	}

	private void OnBuyAmuletComplete(bool succeded)
	{
		if(succeded)
		{
			ActivateProtectionAmulet();
		}
	}

	private void ActivateProtectionAmulet()
	{
		combatManager.ActivateProtectionAmulet();
		// Refreshes the amulet widgets to show the active state.
		UpdateProtectionAmuletState();
	}

	public void ShowSkillInfoTooltip(int sourceCode, AttackDefinition attack)
	{
		// Slides the bottom-centre fighting panel in for the tooltip; it is created by
		// CreateTweens, which Show or Hide runs first.
		skillInfoTooltip.SetData(sourceCode, attack);
		fightingBottomCenterTween.PlayReverse();
	}

	public void HideSkillInfoTooltip()
	{
		fightingBottomCenterTween.PlayForward();
	}

	public void CombatStateChanged()
	{
		// Re-syncs every state-dependent part of the HUD after a combat phase change.
		RulesInfo.UpdateRulesState();
		UpdateProtectionAmuletState();
		UpdateSquadSelected();
		UpdateSpellButtonEnabled();
		UpdateEditHeroState();
	}

	private bool AttackerSelected
	{
		// True only while fighting with an attacking squad chosen.
		get { return combatManager.State == CombatState.Fighting && combatManager.SquadsManager.AttackingSquad != null; }
	}

	private bool SpecialAttackSelected
	{
		get { return AttackerSelected && combatManager.SquadsManager.AttackingSquad.SquadUnit.SpecialAttackSelected; }
	}

	public void UpdateSquadSelected()
	{
		if(AttackerSelected)
			SelectedUnitInfo.Show(combatManager.SquadsManager.AttackingSquad.SquadUnit);
		else
			SelectedUnitInfo.Hide();
	}

	/// <summary>
	/// Per frame while the HUD is visible and healing applies, it refreshes the cost text; a cost
	/// of zero ends polling and hides the cost box.
	/// </summary>
	protected override void Updating()
	{
		base.Updating();
		if(IsVisible() && updateHeroHealingCost && IsHeroHealable)
		{
			int healingCost = GetHeroHealingCost();
			if(healingCost > 0)
			{
				UpdateHeroHealingButtonCost(healingCost);
			}
			else
			{
				updateHeroHealingCost = false;
				UpdateHeroHealingCostState();
			}
		}
	}

	public void SetMaxUnits(int maxUnits)
	{
		replaceObj["maxUnits"] = maxUnits;
		RefreshTexts();
	}

	public void SetCurrentUnits(int units)
	{
		replaceObj["units"] = units;
		RefreshTexts();
	}

	public bool IsVisible()
	{
		return !hidden;
	}

	/// <summary>
	/// Anchor positions are read on the first call, so the anchors must be in their on-screen
	/// places when Show or Hide first runs.
	/// </summary>
	private void CreateTweens()
	{
		if(!tweensCreated)
		{
			permanentTopLeftTween = CreateTween(PermanentTopLeftAnchor, Vector3.left);
			permanentTopCenterTween = CreateTween(PermanentTopCenterAnchor, Vector3.up);

			deployingTopLeftTween = CreateTween(DeployingTopLeftAnchor, Vector3.left);
			deployingTopCenterTween = CreateTween(DeployingTopCenterAnchor, Vector3.up);
			deployingTopRightTween = CreateTween(DeployingTopRightAnchor, Vector3.right);
			deployingBottomCenterTween = CreateTween(DeployingBottomCenterAnchor, Vector3.down);

			fightingTopLeftTween = CreateTween(FightingTopLeftAnchor, Vector3.left);
			fightingTopCenterTween = CreateTween(FightingTopCenterAnchor, Vector3.up);
			fightingTopRightTween = CreateTween(FightingTopRightAnchor, Vector3.right);
			fightingBottomLeftTween = CreateTween(FightingBottomLeftAnchor, Vector3.down);
			fightingBottomCenterTween = CreateTween(FightingBottomCenterAnchor, Vector3.down);
			fightingBottomRightTween = CreateTween(FightingBottomRightAnchor, Vector3.right);

			tweensCreated = true;
		}
	}

	private TweenPosition CreateTween(GameObject anchor, Vector3 orientation)
	{
		// Target = offset plus current local position, e.g. (100, 50, 0) with up gives (100, 520,
		// 0).
		return TweenPosition.Begin(anchor, TWEEN_DURATION, HIDE_DISTANCE * orientation + anchor.transform.localPosition);
	}

	private void ShowPermanentHUD()
	{
		// Runs before Show flips hidden, so hidden still holds the old state here; the rules panel
		// returns only when the rules are shown.
		if(AnimateTransitions && hidden)
		{
			permanentTopLeftTween.PlayReverse();
			if(combatManager.ShouldShowRules)
			{
				permanentTopCenterTween.PlayReverse();
			}
		}
	}

	private void HidePermanentHUD()
	{
		if(AnimateTransitions && !hidden)
		{
			permanentTopLeftTween.PlayForward();
			permanentTopCenterTween.PlayForward();
		}
	}

	private void ShowFightingHUD()
	{
		if(fightingHidden)
		{
			// Top-centre and bottom-right slide only with animation on, while the other panels
			// always move. Bottom-centre is not brought back here because the skill tooltip drives
			// it.
			if(AnimateTransitions)
			{
				fightingTopCenterTween.PlayReverse();
				fightingBottomRightTween.PlayReverse();
			}

			fightingTopLeftTween.PlayReverse();
			fightingTopRightTween.PlayReverse();
			fightingBottomLeftTween.PlayReverse();

			fightingHidden = !fightingHidden;
		}
	}

	private void HideFightingHUD()
	{
		if(!fightingHidden)
		{
			if(AnimateTransitions)
			{
				fightingTopCenterTween.PlayForward();
				fightingBottomRightTween.PlayForward();
			}

			fightingTopLeftTween.PlayForward();
			fightingTopRightTween.PlayForward();
			fightingBottomLeftTween.PlayForward();
			fightingBottomCenterTween.PlayForward();

			fightingHidden = !fightingHidden;
		}
	}

	private void ShowDeployingHUD()
	{
		if(AnimateTransitions && deployHidden)
		{
			deployingTopLeftTween.PlayReverse();
			deployingTopCenterTween.PlayReverse();
			// The opponent panel returns only when opponent info applies.
			if(combatManager.ShouldShowOpponentPlayerInfo)
			{
				deployingTopRightTween.PlayReverse();
			}
			deployingBottomCenterTween.PlayReverse();

			deployHidden = !deployHidden;
		}
	}

	private void HideDeployingHUD()
	{
		if(AnimateTransitions && !deployHidden)
		{
			deployingTopLeftTween.PlayForward();
			deployingTopCenterTween.PlayForward();
			deployingTopRightTween.PlayForward();
			deployingBottomCenterTween.PlayForward();

			deployHidden = !deployHidden;
		}
	}

	public void Show()
	{
		CreateTweens();
		if(hidden)
		{
			// With no combat manager the deploy layout is assumed; in any state other than
			// Deploying or Fighting only the permanent panels return.
			if(combatManager == null || combatManager.State == CombatState.Deploying)
			{
				ShowDeployingHUD();
			}
			else if(combatManager.State == CombatState.Fighting)
			{
				ShowFightingHUD();
			}

			ShowPermanentHUD();

			// Flipped after the group methods, which read the old value.
			hidden = !hidden;
		}
	}

	public void Hide()
	{
		CreateTweens();
		if(!hidden)
		{
			// Each group method checks its own flag, so hiding an already hidden group does
			// nothing.
			HideDeployingHUD();
			HideFightingHUD();
			HidePermanentHUD();

			hidden = !hidden;
		}
	}

	public void Hide(bool hideStats)
	{
		// The stats flag is not used; this is the same as Hide().
		Hide();
	}

	public void EnableHud()
	{
	}

	public void DisableHud()
	{
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public bool HasHudCurrency(string name)
	{
		// This HUD has no currency or stat widgets, so these report false and zero.
		return false;
	}

	public Vector3 GetStatUnitPosition(string name)
	{
		return Vector3.zero;
	}

	/// <summary>
	/// The XP of a mission won comes as the combat ends, before the map's HUD listens: the level
	/// reached shows its popup here, as the town's HUD shows it.
	/// </summary>
	private void HandleLevelUp(object sender, LevelUpEventArgs evt)
	{
		// Only XP level-ups open the popup.
		if (evt.Unit == StatUnit.Xp)
		{
			LevelUpPopup popup = popupManager.Create<LevelUpPopup>("LevelUpPopup", null);
			popup.CurrentLevel = evt.Level;
			popupManager.Show(popup);
		}
	}

	public Vector3 GetCenterPosition()
	{
		return PermanentCenterAnchor.transform.position;
	}

	/// <summary>
	/// Unsubscribes with the same keys Init used; the null checks cover Init not having run, and
	/// the kept-alive selector is destroyed before base removal.
	/// </summary>
	protected override void Removing()
	{
		if(keyController != null)
		{
			keyController.OnEscapePressed.RemoveHandler(EscapePressed);
		}
		if(eventManager != null && heroPedestal != null)
		{
			eventManager.RemoveHandler<ChangeStateEventArgs>(HandleHeroStateChanged, heroPedestal.Id);
		}
		if (eventManager != null)
		{
			eventManager.RemoveHandler<LevelUpEventArgs>(HandleLevelUp);
		}
		RemoveCharacterSelectorPopup();
		base.Removing();
	}
}
