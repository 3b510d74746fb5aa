/*
 * Base class for a popup window whose lifecycle is a finite state machine stepped on each update
 * through Closed, Loading, Showing, Shown, OnBackground and Closing. Show and Close only set
 * triggers, which the state callbacks read on later updates, so changes happen over frames rather
 * than at the call. Loading runs the Setup coroutine and fires OnLoadedEvent. Showing and Closing
 * hold while the Showing and Closing overrides return true, and the Closing-to-Closed transition
 * raises OnClosed, AfterClose and OnClosedEvent. Subclasses override these hooks and may add a
 * screen blocker and localized text filled from replacement values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Popups;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// Represents a manageable and resizable window which overlays the game
/// </summary>
public class Popup : UpdateableActor
{
	#region Attributes

	/// <summary>
	/// State ids for the FSM; each AddState in CreateFSM uses one of them, and POPUP_CLOSED is the
	/// initial state.
	/// </summary>
	private const int POPUP_CLOSED = 0;
	private const int POPUP_CLOSING = 1;
	private const int POPUP_SHOWING = 2;
	private const int POPUP_SHOWN = 3;
	private const int POPUP_ONBACKGROUND = 4;
	private const int POPUP_LOADING = 5;

	/// <summary>
	/// Built in the constructor and stepped from Updating; Show and Close set triggers that the
	/// state callbacks read.
	/// </summary>
	private FiniteStateMachine fsm;
	
	/// <summary>
	/// Plain delegates invoked in TransitionShowingToShown and TransitionClosingToClosed, before
	/// AfterShow and AfterClose respectively.
	/// </summary>
	public Action OnClosed = null;
	public Action OnShown = null;

	/// <summary>
	/// Checked by HandleOnBackgroundClick and OnEscapePressed, and both also require the popup to
	/// be in Shown.
	/// </summary>
	protected bool CloseOnBackgroundClick = true;
	protected bool CloseOnEscapePressed = true;

	/// <summary>
	/// Task name run by CreateScreenBlocker; a null or empty value skips the blocker even when
	/// BlockScreen is set.
	/// </summary>
	protected string BlockScreenTask = "DefaultScreenBlocker";
	
	/// <summary>
	/// Dispatched after AfterClose at the end of closing; PopupManager and WaitPopupClosed
	/// subscribe to it.
	/// </summary>
	public WeakEvent<EventArgs> OnClosedEvent = new WeakEvent<EventArgs>();
	/// <summary>
	/// Dispatched when Setup finishes, before the Showing state begins.
	/// </summary>
	public WeakEvent<EventArgs> OnLoadedEvent = new WeakEvent<EventArgs>();
	
	/// <summary>
	/// Passed as Depth to the blocker task.
	/// </summary>
	protected int blockerDepth = -1;
	
	public PopupLayerType LayerType;

	public string LoadingTask = "ShowLoadingPopup";

	protected bool showLoadingEnable = true;
	
	/// <summary>
	/// When true, Init creates the screen blocker.
	/// </summary>
	protected bool BlockScreen = false;

	protected GameObject blockerHolder;

	/// <summary>
	/// Replacement values passed to LocaleFiller.Refresh by RefreshLocalization(). SetReplaceObj
	/// replaces the whole dictionary, while the other setters write into it.
	/// </summary>
	protected Dictionary<string, object> replaceObjs = new Dictionary<string, object>();
	
	/// <summary>
	/// Locale group id; when it is null, RefreshLocalization adopts the filler's current id.
	/// </summary>
	private string localizationKey;
	
	/// <summary>
	/// Set true when Loading starts and false by SetupUpdater once Setup finishes; StateLoading
	/// polls it.
	/// </summary>
	private bool IsLoading = false;

	#endregion
	#region Constructor

	/// <summary>
	/// Builds the FSM here so that it exists before any Update or Show call.
	/// </summary>
	public Popup ()
	{
		Closed = false;
		CreateFSM ();
	}

	#endregion

	#region Properties

	public override bool RequiresContext {
		get {
			return true;
		}
	}
	
	protected TaskConfiguredManager TaskConfiguredManager {get; set;}
	
	protected I18n I18n {get; set;}
	
	protected BasicEventManager EventManager { get; set; }

	public string PopUpName {get; set;}

	public bool DontDestroyOnClose { get; set; }
	
	public bool ShowLoadingEnable{
		get{
			return showLoadingEnable;
		}
	}

	/// <summary>
	/// True only in Shown, not while Showing, Closing or OnBackground.
	/// </summary>
	public bool IsShowing{
		get{
			return fsm.CurrentState.Id == POPUP_SHOWN;
		}
	}

	/// <summary>
	/// Set once Setup completes and never cleared.
	/// </summary>
	public bool IsLoaded {get; private set;}

	/// <summary>
	/// PopupManager checks this flag to decide whether a popup already has a slot to reattach
	/// rather than a fresh setup.
	/// </summary>
	public bool IsOnBackground { get; private set; }
	
	/// <summary>
	/// Set at the end of TransitionClosingToClosed, after the OnClosedEvent handlers have run.
	/// </summary>
	public bool Closed {get; private set;}
	
	#endregion

	#region Methods

	/// <summary>
	/// Builds a child holder at the popup's origin with unit scale and runs the blocker task under
	/// it, wiring background clicks to HandleOnBackgroundClick; Removing destroys the holder.
	/// </summary>
	private void CreateScreenBlocker ()
	{
		if (string.IsNullOrEmpty (BlockScreenTask)) {
			return;
		}
		
		blockerHolder = new GameObject ();
		blockerHolder.name = "ScreenBlocker";
		
		blockerHolder.transform.parent = this.transform;
		blockerHolder.transform.localScale = Vector3.one;
		blockerHolder.transform.localPosition = Vector3.zero;

		TaskConfiguredManager.Execute (
			BlockScreenTask, 
			new {
				Parent = blockerHolder.transform,
				Depth = blockerDepth,
				OnClick = new EventDelegate (HandleOnBackgroundClick),
				AllowBackButton = false
			}, 
			string.Empty);
	}

	/// <summary>
	/// A full show runs Closed, Loading, Showing, Shown, and a close runs Shown, Closing, Closed.
	/// BeforeShow is attached to the Loading-to-Showing transition and BeforeClose to
	/// Shown-to-Closing.
	/// </summary>
	private void CreateFSM ()
	{
		fsm = new FiniteStateMachine ();

		fsm.AddState (POPUP_CLOSED, "Closed")
			.SetInStateMethod (StateClosed);

		fsm.AddState (POPUP_CLOSING, "Closing")
			.SetInStateMethod (StateClosing);

		fsm.AddState (POPUP_SHOWING, "Showing")
			.SetInStateMethod (StateShowing);

		fsm.AddState (POPUP_SHOWN, "Shown")
			.SetInStateMethod (StateShown);

		fsm.AddState (POPUP_ONBACKGROUND, "OnBackground")
			.SetInStateMethod (StateOnBackground);

		fsm.AddState (POPUP_LOADING, "Loading")
			.SetInStateMethod (StateLoading);

		fsm.AddTransition (POPUP_CLOSING, POPUP_CLOSED)
			.AddTransitionMethod (TransitionClosingToClosed);

		fsm.AddTransition (POPUP_SHOWING, POPUP_SHOWN)
			.AddTransitionMethod (TransitionShowingToShown);
			
		fsm.AddTransition (POPUP_LOADING, POPUP_SHOWING)
			.AddTransitionMethod (TransitionClosedToShowing);
			
		fsm.AddTransition (POPUP_SHOWN, POPUP_CLOSING)
			.AddTransitionMethod (TransitionShownToClosing);

		fsm.AddTransition (POPUP_CLOSED, POPUP_LOADING)
			.AddTransitionMethod (TransitionClosedToLoading);

		fsm.SetInitialState (POPUP_CLOSED);
	}

	/// <summary>
	/// Creates the blocker only when BlockScreen is set, after the base initialisation.
	/// </summary>
	protected override void Init ()
	{
		base.Init ();

		if (BlockScreen) {
			CreateScreenBlocker ();
		}
	}
	
	/// <summary>
	/// Destroys the blocker before the base removal runs.
	/// </summary>
	protected override void Removing ()
	{
		if (blockerHolder != null) {
			GameObject.DestroyImmediate (blockerHolder);
		}
		
		base.Removing ();
	}

	protected override void Updating ()
	{
		fsm.Update ();
		
		base.Updating ();
	}

	#region Text management
	
	/// <summary>
	/// Stores the caller's dictionary reference itself, so later SetReplaceValue calls write into
	/// the caller's dictionary.
	/// </summary>
	public void SetReplaceObj(Dictionary<string, object> replaceObj){
		replaceObjs = replaceObj;
	}

	/// <summary>
	/// Adds the key or overwrites its existing value.
	/// </summary>
	public void SetReplaceValue(string key, object replaceValue){
		replaceObjs [key] = replaceValue;
	}
	
	public void SetReplaceValues(Dictionary<string, object> values){
		foreach (var item in values) {
			replaceObjs[item.Key] = item.Value;	
		}
	}
	
	protected void SetLocalizationKey(string key){
		localizationKey = key;
	}
	
	protected void RefreshLocalization(){
		RefreshLocalization (replaceObjs);
	}

	/// <summary>
	/// If no localization key was set, the filler's existing group id is kept and remembered. An
	/// object without a LocaleFiller only logs an error.
	/// </summary>
	protected void RefreshLocalization(Dictionary<string, object> replaceObjt){
		var fillerText = GetComponent<LocaleFiller> ();
		if (fillerText != null) {
			if (localizationKey == null) {
				localizationKey = fillerText.localeGroupId;
			}
			
			fillerText.localeGroupId = localizationKey;
			fillerText.Refresh (replaceObjt);
		} else {
			log.Error ("null locale filler");
		}
	}
	#endregion

	/// <summary>
	/// Call this method to defer the creation of the window after a sequence of other stuff 
	/// and then it will forward the creation and after that it will open the window
	/// </summary>
	public void Show ()
	{
		// Only sets the trigger; StateClosed acts on it at a later FSM update.
		fsm.SetTrigger ("show");
	}

	/// <summary>
	/// Called before this window starts opening
	/// </summary>
	protected virtual void BeforeShow ()
	{
	}

	/// <summary>
	/// Bound as the blocker's OnClick handler.
	/// </summary>
	protected virtual void HandleOnBackgroundClick ()
	{
		if (CloseOnBackgroundClick && IsShowing) {
			Close ();
		}
	}
	
	public virtual void OnEscapePressed ()
	{
		if (CloseOnEscapePressed && IsShowing) {
			Close ();
		}
	}

	/// <summary>
	/// Called after this window has finished opening
	/// </summary>
	protected virtual void AfterShow ()
	{
	}

	/// <summary>
	/// Called before this window begins to close
	/// </summary>
	protected virtual void BeforeClose ()
	{
	}

	/// <summary>
	/// Called after this window has been completely closed
	/// </summary>
	protected virtual void AfterClose ()
	{
	}

	/// <summary>
	/// Waits for the subclass Setup coroutine, then clears IsLoading so that StateLoading can
	/// advance.
	/// </summary>
	private IEnumerator SetupUpdater(){
		yield return StartCoroutine (Setup ());
		IsLoading = false;
	}
	
	/// <summary>
	/// The default finishes after one frame.
	/// </summary>
	public virtual IEnumerator Setup ()
	{
		yield return null;
	}

	/// <summary>
	/// Return true to stay in Showing on this update; returning false moves the FSM to Shown.
	/// </summary>
	protected virtual bool Showing ()
	{
		return false;
	}
	
	/// <summary>
	/// Return true to stay in Closing on this update; returning false moves the FSM to Closed.
	/// </summary>
	protected virtual bool Closing ()
	{
		return false;
	}
	
	/// <summary>
	/// Called on every update in Shown when neither the background trigger nor the close trigger
	/// was found.
	/// </summary>
	protected virtual void Shown ()
	{
	}
	
	/// <summary>
	/// Tell me what to do when BringToForeground.
	/// </summary>
	public virtual void BringToForeground ()
	{
		IsOnBackground = false;
	}
	
	/// <summary>
	/// Tell me what to do when BringToBackground.
	/// </summary>
	public virtual void BringToBackground ()
	{
		IsOnBackground = true;
	}
	
	/// <summary>
	/// Try to close window
	/// </summary>
	public virtual void Close ()
	{
		// Sets the close trigger, which only StateShown reads.
		fsm.SetTrigger ("close");
	}
	
	/// <summary>
	/// Does nothing by default. PopupManager calls it on popups that it discards without closing
	/// them.
	/// </summary>
	public virtual void Abort ()
	{
	}
	
	#endregion

	#region FSM State Callbacks

	private void StateClosed ()
	{
		if (fsm.GetTrigger ("show")) {
			fsm.ChangeToState (POPUP_LOADING);
		}
	}
	
	/// <summary>
	/// Setup starts once, on the first update in Loading. After that the state checks IsLoading on
	/// every update and moves on only when SetupUpdater has seen Setup's coroutine complete (at
	/// once, for a Setup with nothing to wait for).
	/// </summary>
	private void StateLoading ()
	{
		if (fsm.FirstTimeInState ()) {
			IsLoading = true;
			StartCoroutine (SetupUpdater ());
		}

		// IsLoaded and OnLoadedEvent come before the state change, so PopupManager reveals the
		// slot before Showing begins.
		if (!IsLoading) {
			IsLoaded = true;

			if (OnLoadedEvent != null) {
				OnLoadedEvent.Dispatch(this, EventArgs.Empty);
			}

			fsm.ChangeToState (POPUP_SHOWING);
		}
	}

	protected virtual void StateClosing ()
	{
		if (!Closing ()) {
			fsm.ChangeToState (POPUP_CLOSED);
		}
	}

	protected virtual void StateShowing ()
	{
		if (!Showing ()) {
			fsm.ChangeToState (POPUP_SHOWN);
		}
	}

	protected virtual void StateOnBackground ()
	{
		if (fsm.GetTrigger ("bringToForeground")) {
			fsm.ChangeToState (POPUP_SHOWN);
		}
	}

	/// <summary>
	/// The background trigger is checked before the close trigger, so if both are set the popup
	/// goes to the background first.
	/// </summary>
	private void StateShown ()
	{
		if (fsm.GetTrigger ("bringToBackground")) {
			fsm.ChangeToState (POPUP_ONBACKGROUND);
		} else if (fsm.GetTrigger ("close")) {
			fsm.ChangeToState (POPUP_CLOSING);
		} else {
			Shown ();
		}
	}
	
	protected virtual void TransitionClosedToShowing ()
	{
		BeforeShow ();
	}
	
	/// <summary>
	/// Runs OnClosed, then AfterClose, then OnClosedEvent, and only then sets Closed.
	/// PopupManager's handler may call Destroy on the popup during that dispatch.
	/// </summary>
	protected virtual void TransitionClosingToClosed ()
	{
		if (OnClosed != null) {
			OnClosed ();
		}

		AfterClose ();

		if (OnClosedEvent != null){
			OnClosedEvent.Dispatch(this, EventArgs.Empty);
		}
		

		Closed = true;
	}
	
	protected virtual void TransitionClosedToLoading ()
	{

	}
	
	protected virtual void TransitionShowingToShown ()
	{
		if (OnShown != null) {
			OnShown ();
		}

		// Resolves the event manager from Context by name on every show instead of using the
		// EventManager property.
		Context.Instance.GetObject<BasicEventManager>("basicEventManager").Dispatch(this, new ShowPopupEventArgs(this));

		AfterShow ();
	}

	protected virtual void TransitionShownToClosing ()
	{
		BeforeClose ();
	}

	#endregion

	/// <summary>
	/// Throws ArgumentException naming the path and the root when no UILabel is found there.
	/// </summary>
	public void SetLabelText (GameObject root, String fullname, String text)
	{
		UILabel label = UnityUtils.GetComponentByName<UILabel> (root, fullname);
		if (label == null) {
			throw new ArgumentException (String.Format ("invalid UILabel at path '{0}', root '{1}'.", fullname, root.name));
		}
		
		label.text = text;
	}

	/// <summary>
	/// Throws ArgumentException naming the path and the root when no UISprite is found there.
	/// </summary>
	public void SetSpriteName (GameObject root, String fullname, String spriteName)
	{
		UISprite sprite = UnityUtils.GetComponentByName<UISprite> (root, fullname);
		if (sprite == null) {
			throw new ArgumentException (String.Format ("invalid UISprite at path '{0}', root '{1}'.", fullname, root.name));
		}

		sprite.spriteName = spriteName;
	}
	#region Nested type: WaitPopupClosed

	/// <summary>
	/// Keeps a coroutine waiting until the given popup dispatches OnClosedEvent. It subscribes in
	/// its constructor, so it has to be created before the popup finishes closing.
	/// </summary>
	public class WaitPopupClosed : CustomYieldInstruction
	{
		private bool closed;

		public WaitPopupClosed (Popup popup)
		{
			popup.OnClosedEvent.AddHandler (OnPopupClosed);
		}

		public override bool keepWaiting {
			get {
				return !closed;
			}
		}

		/// <summary>
		/// Unsubscribes from the sender before flagging completion.
		/// </summary>
		private void OnPopupClosed (object sender, EventArgs evt)
		{
			((Popup)sender).OnClosedEvent.RemoveHandler (OnPopupClosed);
			closed = true;
		}
	}

	#endregion
}
