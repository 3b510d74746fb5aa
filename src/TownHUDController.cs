/*
 * Init pulls three services from the injection context and subscribes to game events and the
 * escape key. It then sets the starting state of the map alert, both sidebar signs, the XP view,
 * the hero button, the builders counter and the promo badge, and later events refresh those same
 * pieces. The hidden flag and the anchor tweens track visibility together, and the tweens are only
 * made on first use. Two availability flags keep the sidebar and the collect sidebar from being
 * open together. Removing drops the event and escape handlers and destroys the prebuilt collect
 * sidebar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Events.Maps;
using Calnorex.Game.Events.Achievements;
using Calnorex.Game.Facades.Billing;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Producers;
using Calnorex.Game.Facades.Sidebars;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Game.Events.Builders;
using Calnorex.Game.Facades.Characters;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.HUD;

using Calnorex.Game.Facades.Stats;

/// <summary>
/// Drives the town's HUD: slide tweens that hide and show the anchors, the sidebar popups, the map
/// and promo alerts, the hero button, the builders and the XP bar. The map's HUD derives from it.
/// </summary>
public class TownHUDController : Actor, IHUDController, IMetersController, ISwitchSidebarSign {

	#region Service Dependencies

	/// <summary>
	/// Init reads SwitchService, EventManager, KeyController, MapFacade, CharacterFacade and
	/// HeroFacade, so all of them must be set before it runs.
	/// </summary>
	ISwitchService SwitchService { get; set; }
	GameStockFacade StockFacade { get; set; }
	KeyController KeyController { get; set; }
	CharacterFacade CharacterFacade { get; set; }
	protected BasicEventManager EventManager { get; set; }
	protected MapFacade MapFacade { get; set; }
	protected HeroFacade HeroFacade { get; set; }
	public SidebarFacade SidebarFacade { protected get; set; }
	public ProducerFacade ProducerFacade { protected get; set; }
	public GameBillingFacade BillingFacade { private get; set; }

	#endregion

	public HUDCurrencyController HUDCurrencyController;

	private GameObject mapAlertGO;

	protected PopupManager popupManager;

	public Transform xpContainer;
	XPResourceView xp;

	protected ApplicationManager ApplicationManager;

	/// <summary>
	/// The seconds each slide takes, and the local-position offset each anchor moves when hidden.
	/// </summary>
	const float TWEEN_DURATION = 0.6f;
	const float HIDE_DISTANCE = 600f;

	private GameObject producerSignIcon;

	/// <summary>
	/// True while the anchors are slid away. Hide and Show check it, so repeated calls don't replay
	/// the tweens.
	/// </summary>
	bool hidden;

	public GameObject topLeftAnchor;
	public GameObject topRightAnchor;
	public GameObject topCenterAnchor;
	public GameObject bottomRightAnchor;
	public GameObject bottomLeftAnchor;
	public GameObject bottomCenterAnchor;
	public GameObject centerAnchor;
	public GameObject LeftCenterAnchor;
	public GameObject RightCenterAnchor;

	UITweener topLeftTween;
	UITweener topCenterTween;
	UITweener topRightTween;
	UITweener bottomRightTween;
	UITweener bottomLeftTween;
	UITweener LeftCenterTween;
	UITweener RightCenterTween;

	SidebarPopup sidebar;
	SidebarCollect collectSideBar;

	/// <summary>
	/// Each flag is false while its popup is open. Both must be true to open either popup, so the
	/// two sidebars never show at once.
	/// </summary>
	bool sidebarAvailable = true;
	bool collectSidebarAvailable = true;

	/// <summary>
	/// Placeholders until UpdateConstructors reads the real counts from the facade in Init.
	/// </summary>
	int availableConstructors = 1;
	int maxAvailableConstructors = 2;

	bool disableCombat = false;

	/// <summary>
	/// The sidebar button's sign, under the left center anchor.
	/// </summary>
	protected virtual string SidebarIconPath { get { return "btnSideLeft/sign"; } }

	/// <summary>
	/// The collect sidebar button's sign, under the right center anchor.
	/// </summary>
	protected virtual string ProducerSignIconPath { get { return "btnSideRight/sign"; } }

	protected override void Init() {

		base.Init();

		// These are fetched by name here, which overwrites anything already passed through the
		// public ProducerFacade and BillingFacade setters.
		ProducerFacade = Context.Instance.GetObject<ProducerFacade>("producerFacade");
		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		BillingFacade = Context.Instance.GetObject<GameBillingFacade>("billingFacade");

		disableCombat = SwitchService.IsEnabled("game.disableCombat");

		EventManager.AddHandler<StatsUpdateEventArgs>(HandleStatsUpdate);
		EventManager.AddHandler<IncreaseCounterEventArgs>(HandleIncreaseCounter);
		EventManager.AddHandler<LevelUpEventArgs>(HandleLevelUp);
		EventManager.AddHandler<PlaceItemEventArgs>(HandleItemPlaced);
		EventManager.AddHandler<ChangeMissionEventArgs>(OnMissionChange);
		EventManager.AddHandler<AchievementCompleteEventArgs>(OnAchivementComplete);
		EventManager.AddHandler<StockItemEventArgs>(OnAddStockItem);
		EventManager.AddHandler<RemoveStockedItemEventArgs>(OnRemoveStockItem);
		EventManager.AddHandler<NewBuilderEventArgs>(OnUpdateBuilders);
		EventManager.AddHandler<BuilderAvailableEventArgs>(OnUpdateBuilders);
		EventManager.AddHandler<BuilderNotAvailableEventArgs>(OnUpdateBuilders);
		KeyController.OnEscapePressed.AddHandler(EscapePressed);

		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
		mapAlertGO = UnityUtils.GetGameObjectByName(CameraControllerProxy.Instance.GetHUDController<TownHUDController>().gameObject, "BottomRightAnchor/btnMap/sign");

		// The map button's sign starts out matching whether any tower is in danger, and mission
		// changes keep it current.
		if (MapFacade.HasTowersInDanger()) {

			ShowMapAlert();

		} else {

			HideMapAlert();

		}

		// CreateSidebar sets the signs. CreateCollectSidebar builds the collect popup once, and it
		// is kept and shown again on each opening.
		CreateSidebar();
		CreateCollectSidebar();

		// This actor is passed as the view's parent, so the XP counter coroutine runs on it.
		xp = new XPResourceView(this, xpContainer, new HUDXPResource());

		RefreshHeroButton();
		UpdateConstructors();

		SetupPromoButton(BillingFacade.GetPromotion());
	}

	private void SetupPromoButton(Promotion promotion) {

		// With the promos switch off, the badge is deactivated even when a promotion exists.
		if(!SwitchService.IsEnabled("game.showPromos"))
			promotion = null;

		PromoBadgeView promo = UnityUtils.GetComponentByName<PromoBadgeView>(bottomLeftAnchor, "btnPromo");
		// The badge reads the promotion itself; here it is only let show one.
		promo.Activate(promotion != null);

	}

	public void OnPromoPressed() {

		// The switch is checked again on each press, separately from the badge state set in Init.
		if(!SwitchService.IsEnabled("game.showPromos"))
			return;

		PromoPopup popup = popupManager.Create<PromoPopup>("SpecialOfferPopup", null);
		popup.SetupData(BillingFacade.GetPromotion());
		popupManager.Show(popup);
	}

	private void ShowMapAlert() {
		mapAlertGO.SetActive(true);
	}

	private void HideMapAlert() {
		mapAlertGO.SetActive(false);
	}

	/// <summary>
	/// On each mission change the sidebar sign and the map alert are recomputed from their facades.
	/// </summary>
	protected virtual void OnMissionChange(object sender, ChangeMissionEventArgs evt) {

		ValidateSidebarIcon();

		if (MapFacade.HasTowersInDanger()) {

			ShowMapAlert();

		} else {

			HideMapAlert();

		}

	}

	void HandleItemPlaced(object sender, PlaceItemEventArgs evt) {
	}

	void HandleIncreaseCounter(object sender, IncreaseCounterEventArgs evt) {
	}

	void HandleLevelUp(object sender, LevelUpEventArgs evt) {
		// The popup shows the player's level and its rewards; the hero's level has its cinematic.
		if (evt.Unit == StatUnit.Xp) {
			LevelUpPopup popup = popupManager.Create<LevelUpPopup>("LevelUpPopup", null);
			popup.CurrentLevel = evt.Level;
			popupManager.Show(popup);
		}
	}

	void HandleStatsUpdate(object sender, StatsUpdateEventArgs evt) {

		UpdateResources();

	}

	void UpdateResources() {
		xp.Resource.Update();
	}

	/// <summary>
	/// Gives the HUD position of a stat's icon: the XP star for "xp", the currency controller's
	/// position for currencies it knows, and Vector3.zero for any other name.
	/// </summary>
	public Vector3 GetStatUnitPosition(string name) {

		if (name == "xp") {

			return xp.GetPosition();

		} else if (HUDCurrencyController.HasHudCurrency(name)) {

			return HUDCurrencyController.GetStatUnitPosition(name);

		}

		return Vector3.zero;
	}

	/// <summary>
	/// Answers true for exactly the names GetStatUnitPosition handles without falling back to
	/// Vector3.zero.
	/// </summary>
	public bool HasHudCurrency(string name) {
		
		if (name == "xp") {

			return true;

		}

		return HUDCurrencyController.HasHudCurrency(name);

	}

	public Vector3 GetCenterPosition() {

		return centerAnchor.transform.position;

	}

	public bool IsVisible() {

		return !hidden;

	}

	public GameObject GetGameObject() {

		return gameObject;

	}

	/// <summary>
	/// Escape is ignored during a world transition. Otherwise it asks whether to quit, and only
	/// confirming has an effect, since OnCancelAbandon is empty.
	/// </summary>
	public virtual void EscapePressed(object sender, EventArgs evt) {

		WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");

		if(!switcher.IsTransitioning)
			ShowAbandonCombatPopup();

	}

	void ShowAbandonCombatPopup() {

		GenericConfirmationPopup abandonPopup = popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup", null);
		abandonPopup.SetData(ConfirmationLayout.TwoButtons, OnConfirmAbandon, OnCancelAbandon);
		abandonPopup.SetMessageId("Quit");
		popupManager.Show(abandonPopup);
	}

	void OnConfirmAbandon() {

		ApplicationManager.ShutdownApplication();

	}

	void OnCancelAbandon() {
	}

	#region Hide/Show

	/// <summary>
	/// Each tween slides its anchor from its current local position to a spot HIDE_DISTANCE away:
	/// left for top-left, bottom-left and left-center, up for top-center, right for top-right and
	/// right-center, and down for bottom-right. Begin starts each slide at once, so creating the
	/// tweens is itself the first hide.
	/// </summary>
	void CreateTweens() {

		topLeftTween = TweenPosition.Begin(topLeftAnchor, TWEEN_DURATION, -HIDE_DISTANCE * Vector3.right + topLeftAnchor.transform.localPosition);

		topCenterTween = TweenPosition.Begin(topCenterAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.up + topCenterAnchor.transform.localPosition);
		topRightTween = TweenPosition.Begin(topRightAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.right + topRightAnchor.transform.localPosition);

		LeftCenterTween = TweenPosition.Begin(LeftCenterAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.left + LeftCenterAnchor.transform.localPosition);
		RightCenterTween = TweenPosition.Begin(RightCenterAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.right + RightCenterAnchor.transform.localPosition);
		bottomRightTween = TweenPosition.Begin(bottomRightAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.down + bottomRightAnchor.transform.localPosition);

		if (bottomLeftAnchor != null)
			bottomLeftTween = TweenPosition.Begin(bottomLeftAnchor, TWEEN_DURATION, - HIDE_DISTANCE * Vector3.right + bottomLeftAnchor.transform.localPosition);

	}

	/// <summary>
	/// With onlyStats only the top-right anchor slides back; otherwise every anchor does.
	/// </summary>
	void ShowTweens(bool onlyStats) {

		if (topLeftTween == null) {

			CreateTweens();

		} else {

			if (!onlyStats) {

				topLeftTween.PlayReverse();
				topCenterTween.PlayReverse();
				bottomRightTween.PlayReverse();
				bottomLeftTween.PlayReverse();
				LeftCenterTween.PlayReverse();
				RightCenterTween.PlayReverse();

			}

			topRightTween.PlayReverse();
		}
	}

	/// <summary>
	/// With hideStats false, the top-center and top-right anchors stay in place while the rest
	/// slide out.
	/// </summary>
	void HideTweens(bool hideStats) {

		if (topLeftTween == null) {

			CreateTweens();

		} else {

			topLeftTween.PlayForward();

			if (hideStats) {

				topCenterTween.PlayForward();
				topRightTween.PlayForward();

			}

			bottomRightTween.PlayForward();
			bottomLeftTween.PlayForward();
			LeftCenterTween.PlayForward();
			RightCenterTween.PlayForward();
		}
	}

	/// <summary>
	/// Every tween reverses direction together; there is no partial variant here.
	/// </summary>
	void ToggleTweens() {

		if (topLeftTween == null) {

			CreateTweens();

		} else {

			topLeftTween.Toggle();
			topCenterTween.Toggle();
			topRightTween.Toggle();
			bottomRightTween.Toggle();
			bottomLeftTween.Toggle();
			LeftCenterTween.Toggle();
			RightCenterTween.Toggle();
		}
	}

	/// <summary>
	/// Flips hidden without checking it first, unlike Hide and Show, which act only when the state
	/// actually changes.
	/// </summary>
	public void Toggle() {

		hidden = !hidden;

		ToggleTweens();
	}

	public void Hide() {
		Hide(true);
	}

	public void Hide(bool hideStats) {

		if (!hidden) {

			HideTweens(hideStats);

			hidden = !hidden;
		}
	}

	/// <summary>
	/// Hides everything, stats included, through Hide(true).
	/// </summary>
	public void DisableHud() {
		Hide();
	}

	/// <summary>
	/// After Show, the HUD, popup, tooltip and 3D popup panels are activated and the map button is
	/// switched back on. Anchored widgets under the HUD panel, inactive ones included, then reset
	/// their anchors. SetDirty rebuilds the panels one frame later.
	/// </summary>
	public virtual void EnableHud() {

		Show();
		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
		NGUITools.SetActive(layerManager.hudPanel.gameObject, true);
		NGUITools.SetActive(layerManager.popupsPanel.gameObject, true);
		NGUITools.SetActive(layerManager.tooltipsPanel.gameObject, true);
		NGUITools.SetActive(layerManager.popups3DPanel.gameObject, true);

		UnityUtils.GetGameObjectByName(CameraControllerProxy.Instance.GetHUDController<TownHUDController>().gameObject, "BottomRightAnchor/btnMap").SetActive(true);

		UIWidget widget;

		UIWidget[] widgets = layerManager.hudPanel.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++) {
			widget = widgets[i];

			if (widget.isAnchored)
				widget.ResetAnchors();
		}

		StartCoroutine(SetDirty());
	}

	/// <summary>
	/// yield return null resumes on the next frame, after EnableHud's activations and anchor
	/// resets.
	/// </summary>
	IEnumerator SetDirty() {

		yield return null;

		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
		layerManager.hudPanel.SetDirty();
		layerManager.popupsPanel.SetDirty();
		layerManager.tooltipsPanel.SetDirty();
		layerManager.popups3DPanel.SetDirty();
	}

	public void Show() {
		Show(false);
	}

	/// <summary>
	/// The sidebar sign is recomputed every time the HUD comes back into view.
	/// </summary>
	public void Show(bool onlyStats) {

		if (hidden) {

			ShowTweens(onlyStats);

			hidden = !hidden;

			ValidateSidebarIcon();

		}
	}

	#endregion

	#region Sidebar

	/// <summary>
	/// Only sets the left sidebar sign from the facade and the producer sign from the producers'
	/// fill state. No SidebarPopup is made here, because one is created on each opening.
	/// </summary>
	protected virtual void CreateSidebar() {

		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();

		var sign = SidebarFacade.HasNotification();

		UpdateProducerSignIcon();

		UnityUtils.GetGameObjectByName(LeftCenterAnchor.gameObject, SidebarIconPath).SetActive(sign);
	}

	public void UpdateProducerSignIcon() {
		producerSignIcon = UnityUtils.GetGameObjectByName(RightCenterAnchor, ProducerSignIconPath);

		producerSignIcon.gameObject.SetActive(IsAnyProdcuerFull());
	}

	/// <summary>
	/// True as soon as any code in SidebarCollect.PRODUCER_CODES belongs to a full producer, and
	/// false for an empty list.
	/// </summary>
	bool IsAnyProdcuerFull() {

		foreach (int producer in SidebarCollect.PRODUCER_CODES) {

			if (ProducerFacade.IsProducerFull(producer)) {
				return true;
			}

		}

		return false;
	}
	
	/// <summary>
	/// A fresh SidebarPopup is made for each opening. Its OnClose callback clears the reference and
	/// gives back the sidebarAvailable slot that this method takes.
	/// </summary>
	public void ShowSidebarPopup() {

		if (sidebarAvailable && collectSidebarAvailable) {

			popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			sidebar = popupManager.Create<SidebarPopup>("SidebarPopup", null);
			sidebar.OnClose = OnCloseSidebar;
			popupManager.Show(sidebar);
			sidebarAvailable = false;

			ValidateSidebarIcon();

		}
	}

	private void OnCloseSidebar() {
		sidebar = null;
		sidebarAvailable = true;
		ValidateSidebarIcon();
	}

	/// <summary>
	/// collectSideBar exists from Init on, so whenever any popup is showing, this press calls its
	/// Close.
	/// </summary>
	public void OnSidebarPressed() {

		if (!popupManager.IsShowingPopup) {
			
			ShowSidebarPopup();

		} else if(collectSideBar != null) {

			collectSideBar.Close();

		}

	}


	public void EvalSidebarSign() {

		ValidateSidebarIcon();

	}

	protected virtual void OnAchivementComplete(object sender, AchievementCompleteEventArgs evt) {

		ValidateSidebarIcon();

	}

	protected void ValidateSidebarIcon() {

		bool sign = SidebarFacade.HasNotification();

		UnityUtils.GetGameObjectByName(LeftCenterAnchor.gameObject, SidebarIconPath).SetActive(sign);
	}

	#endregion

	#region Collect Sidebar

	/// <summary>
	/// Built once and reused by each ShowCollectSidebarPopup. Its close callback refreshes the
	/// producer sign and frees the collectSidebarAvailable slot.
	/// </summary>
	public void CreateCollectSidebar() {

		collectSideBar = popupManager.Create<SidebarCollect>("SidebarCollectPopup", null);
		collectSideBar.OnClose = OnCloseCollectSidebar;

	}

	
	public void ShowCollectSidebarPopup() {

		if (collectSidebarAvailable && sidebarAvailable) {

			popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			popupManager.Show(collectSideBar);
			collectSidebarAvailable = false;

		}
	}
	
	void OnCloseCollectSidebar() {

		UpdateProducerSignIcon();

		collectSidebarAvailable = true;

	}
	
	/// <summary>
	/// Mirrors OnSidebarPressed, except that sidebar is non-null only while that popup is open,
	/// because OnCloseSidebar clears it.
	/// </summary>
	public void OnCollectSidebarPressed() {

		if (!popupManager.IsShowingPopup) {

			ShowCollectSidebarPopup();
			
		}else if(sidebar != null){

				sidebar.ClickClose();

		}

	}

	#endregion

	public virtual void TownPressed() {
		
		WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		
		switcher.SwitchTo(GameMode.Town.Name);
		
	}

	public void MapPressed() {
		
		WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		switcher.SwitchTo("Map");
		
	}

	public void SettingsPressed() {

		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		SettingsPopup settings = popupManager.Create<SettingsPopup>("SettingsPopup", null);

		popupManager.Show(settings);

	}

	public void WarehousePressed() {

		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		WarehousePopup warehouse = popupManager.Create<WarehousePopup>("Warehouse/WarehousePopup", null);

		popupManager.Show(warehouse);

	}

	#region Hero and builders

	/// <summary>
	/// The hero button shows the hero's level once the hero is awake.
	/// </summary>
	public virtual void RefreshHeroButton() {

		// The button is hidden until the hero is awake, but its level label is written either way.
		GameObject heroButton = UnityUtils.GetGameObjectByName(bottomLeftAnchor, "btnHero");
		heroButton.SetActive(HeroFacade.IsHeroAwake());
		UnityUtils.GetComponentByName<UILabel>(heroButton, "level").text = HeroFacade.GetCurrentLevel().ToString();

	}

	/// <summary>
	/// Stock changes and builder events all recount the builders, because UpdateConstructors reads
	/// both counts from CharacterFacade on each call.
	/// </summary>
	public virtual void OnAddStockItem(object sender, StockItemEventArgs evt) {

		UpdateConstructors();

	}

	public virtual void OnRemoveStockItem(object sender, RemoveStockedItemEventArgs evt) {

		UpdateConstructors();

	}

	protected virtual void OnUpdateBuilders(object sender, BasicEventArgs evt) {

		UpdateConstructors();

	}

	#endregion

	#region IObserver

	void HandleStockChanged(int itemCode, int Delta) {

		UpdateConstructors();

	}

	#endregion
	#region Unity Functions

	/// <summary>
	/// Handlers on EventManager are removed through RemoveHandlers(this). The escape handler lives
	/// on KeyController, so it needs its own removal.
	/// </summary>
	protected override void Removing() {

		base.Removing();

		if (EventManager != null)
			EventManager.RemoveHandlers(this);

		if (KeyController != null)
			KeyController.OnEscapePressed.RemoveHandler(EscapePressed);

		// The collect sidebar it made, kept for its next opening, goes with it: the next HUD makes its own.
		if (collectSideBar != null)
			Destroy(collectSideBar.gameObject);

	}
	#endregion
	#region Private Functions

	/// <summary>
	/// The builders counter: free builders of all the user has.
	/// </summary>
	void UpdateConstructors() {

		// For example, 1 free builder out of 2 shows "1/2" on the builders/count label under the
		// top-center anchor.
		availableConstructors = CharacterFacade.GetFreeConstructors();
		maxAvailableConstructors = CharacterFacade.GetTotalConstructors();

		UnityUtils.GetComponentByName<UILabel>(topCenterAnchor, "builders/count").text = availableConstructors + "/" + maxAvailableConstructors;
	}

	#endregion
	#region Kit code

	void OnGUI() {
	}
	#endregion
}
