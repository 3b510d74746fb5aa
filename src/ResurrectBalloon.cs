/*
 * Shows a gem-priced resurrect button over a combat squad. Create anchors the balloon and parents
 * it under the tooltips panel. Init resolves the unit facade and the popup manager, applies the
 * initial visibility and loads the revive cost. Pressing the button opens a confirmation popup and
 * pauses combat. Cancelling, or the revive callback after confirming, restores the pause state
 * that held before the popup.
 */
using UnityEngine;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Facades = Calnorex.Game.Facades;
using Popups = Calnorex.Commons.Popups;
using Items = Calnorex.Commons.Facades.Items;
using Context = Calnorex.Commons.Injection.Context;
using Utils = Calnorex.Commons.Utils;

public class ResurrectBalloon : AnchoredWidget
{
	public GameObject Container;
	public UIInteractionFilter InteractionFilter;
	public UISprite CostIcon;
	public UILabel CostLabel;
	public UIButton ResurrectBtn;

	public static readonly Vector3 DEFAULT_OFFSET = new Vector3(0, 2, 0);

	private bool initialVisible;
	private bool visible;

	private CombatSquad squad;
	private Items.ItemInfo cost;

	private Facades.Units.UnitFacade unitFacade;
	private Popups.PopupManager popupManager;

	/// <summary>
	/// Stores the combat's paused state read just before the popup forces a pause. Both cancel and
	/// the revive callback restore it.
	/// </summary>
	private bool pausedBeforePopup;

	public static ResurrectBalloon Create(Transform anchor, CombatSquad squad, bool visible)
	{
		GameObject balloonGo = Utils.Unity.UnityUtils.LoadPrefab("GamePrefabs/UI/Combat/ResurrectBalloon");

		LayerManager mgr = CameraControllerProxy.Instance.GetLayerManager();
		Utils.Unity.UnityUtils.AttachToParent(balloonGo.transform, mgr.tooltipsPanel.transform);

		ResurrectBalloon ret = balloonGo.GetComponent<ResurrectBalloon>();
		ret.Anchor = anchor;
		ret.squad = squad;
		ret.initialVisible = visible;
		ret.LocalPosition = DEFAULT_OFFSET;
		return ret;
	}

	private CombatManager CombatManager
	{
		// Reached through the squad, so squad must be non-null whenever this is read.
		get { return squad.CombatManager; }
	}

	public bool Visible
	{
		get { return visible; }
		set 
		{
			visible = value;
			UpdateVisible();
		}
	}

	protected override void Init()
	{
		base.Init();

		unitFacade = Context.Instance.GetObject<Facades.Units.UnitFacade>("unitFacade");
		popupManager = Context.Instance.GetObject<Popups.PopupManager>("popupManager");

		Visible = initialVisible;

		UpdateInfo();
	}

	private void UpdateInfo()
	{
		// The cost is looked up by unit definition code and read once in Init. The label shows the
		// quantity, and the icon uses the item info's atlas and icon names.
		cost = unitFacade.GetUnitReviveCost(squad.SquadUnit.Definition.Code);
		CostLabel.text = cost.quantity.ToString();
		Utils.View.NGUIUtils.ChangeSprite(CostIcon, cost.atlasName, cost.iconName);
	}

	public void UpdateVisible()
	{
		// The squad null check comes before the CombatManager reads, which go through squad. The
		// && short-circuit keeps that order from failing on a null squad.
		bool show = visible && squad != null && squad.SquadUnit.CanResurrectByGems && 
			CombatManager.State == CombatState.Fighting && CombatManager.IsUserTurn && CombatManager.CanSelectCombatAction;
		Container.SetActive(show);
	}

	public void OnResurrectPressed()
	{
		// Once the unit has been resurrected by gems, later presses do nothing.
		if (!squad.SquadUnit.ResurrectedByGems)
		{
			ShowResurrectConfirmationPopup();
		}
	}

	private void ShowResurrectConfirmationPopup()
	{
		pausedBeforePopup = CombatManager.CombatPaused;
		CombatManager.Paused = true;

		var vs = CombatManager.ViewSettings.GetViewDefinition(squad.SquadUnit.Definition.Code);
		// Heroes get their rarity from the hero facade, and other units get it from the item
		// facade by definition code.
		var rarity = squad.IsHero ? CombatManager.HeroFacade.GetRarityCategory(squad.SquadUnit) : CombatManager.ItemFacade.GetRarityCategory(squad.SquadUnit.Definition.Code);
		var popup = popupManager.Create<ResurrectConfirmationPopup>("Combat/ResurrectPopup");

		popup.SetData(vs, cost, rarity, squad.SquadUnit.Customization.GetNameReplace(), false, OnConfirmResurrect, OnCancelResurrect);

		popupManager.Show(popup);
	}

	private void OnConfirmResurrect()
	{
		// Combat stays paused until the facade invokes ResurrectCallback.
		unitFacade.TryReviveUnit(squad.SquadUnit.Definition.Code, ResurrectCallback);
	}

	private void OnCancelResurrect()
	{
		CombatManager.Paused = pausedBeforePopup;
	}

	private void ResurrectCallback(bool success)
	{
		if (success)
		{
			// The unit is revived only on success, but the pause state is restored either way.
			squad.SquadUnit.ResurrectByGems();
		}
		CombatManager.Paused = pausedBeforePopup;
	}

	public void AddInteractionFilter(UnitTeam side, string id)
	{
		AddInteractionFilter(side.ToString(), id);
	}

	public void AddInteractionFilter(string side, string id)
	{
		InteractionFilter.interactionId = InteractionFilter.InteractionIdOrig + "-side" + side + id;
		TutorialUIInteractionController tutorialUIInteractionController = Context.Instance.GetObject
			<TutorialUIInteractionController>("tutorialUIInteractionController");
		tutorialUIInteractionController.AddFilter(InteractionFilter.interactionId, InteractionFilter);
	}

	protected override void Removing()
	{
		TutorialUIInteractionController tutorialUIInteractionController = Context.Instance.GetObject
			<TutorialUIInteractionController>("tutorialUIInteractionController");
		tutorialUIInteractionController.RemoveFilter(InteractionFilter.interactionId);

		base.Removing();
	}
}
