/*
 * Drives the look of a unit-producing building: hides its effect anchors when configured, and when
 * production starts plays a build sound and a second later shows construction and spawn effects
 * with animator state 1. In the ready state it shows the produced unit on the unit anchor plus a
 * ready icon, and an "activate" trigger sends a "press" interaction. On success it shows rewards
 * and the collect effect, plays a sound and destroys the unit view.
 */
using Calnorex.Game.Characters.Controller;

public class WorkshopController : UnitsProducerController
{
	protected const string CONSTRUCTION_ANCHOR = "construction";
	protected const string SPAWN_FX = "spawnFx";
	protected const string COLLECT_FX = "collectFx";
	protected const string SMOKESTACK = "smokestack";

	private AvatarController producedUnit;
	private Calnorex.Commons.Tasks.TaskStatus focusStatus;
	/// <summary>
	/// Optional; SetAnimPlayerState mirrors each state into its "state" integer when a smokestack
	/// anchor with an Animator exists.
	/// </summary>
	private UnityEngine.Animator smokestackAnim;
	
	protected override string unitDoneMessageId {
		get {
			return "SiegeDone";
		}
	}	
	protected override void Init ()
	{
		base.Init ();
		TestAnchors ();
		buttonActionType = Calnorex.Game.Models.Cards.ButtonType.Build;
	}
	protected override void SetAnimPlayerState (int state)
	{
		base.SetAnimPlayerState (state);
		
		if(smokestackAnim != null)
		{
			smokestackAnim.SetInteger ("state", state);
		}
	}
	protected override void ItemConfigured ()
	{
		SetVisibleAnchors();

		// Looked up before base.ItemConfigured runs, so state changes made from then on also reach
		// the smokestack.
		UnityEngine.Transform smokeAnchor = viewController.TryGetAnchor(SMOKESTACK);

		if (smokeAnchor != null)
		{
			smokestackAnim = smokeAnchor.gameObject.GetComponent<UnityEngine.Animator> ();
		}

		base.ItemConfigured ();
	}
	protected virtual void SetVisibleAnchors()
	{
		viewController.SetAnchorVisible (CONSTRUCTION_ANCHOR, false);
		viewController.SetAnchorVisible (SPAWN_FX, false);
		viewController.SetAnchorVisible (COLLECT_FX, false);
	}
	protected virtual void TestAnchors()
	{
		viewController.TestHasAnchors (new string[]{CONSTRUCTION_ANCHOR});
	}
	protected override void StateReady ()
	{
		// Keeps StartReady from running again on later ready frames while the flag stays set.
		if (!isReadyForAction) {
			isReadyForAction = true;
			InteractionStrategy.StartReady ();
		}
		// A new ready icon task starts only when none exists or the last one stopped, and runs in
		// LateUpdate for the current world.
		if (readyIcon == null || !readyIcon.Running) {
			readyIcon = TaskManager.Execute (GetReadyTask (), Calnorex.Commons.Tasks.TaskExecutionOption.None, Calnorex.Commons.Tasks.TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);
		}
		// On the first frame in the ready state effects are hidden, the animator goes back to 0
		// and the unit view is created once.
		if (fsm.FirstTimeInState ()) {
			viewController.SetAnchorVisible (SPAWN_FX, false);
			viewController.SetAnchorVisible (CONSTRUCTION_ANCHOR, false);
			viewController.SetAnchorVisible (COLLECT_FX, false);
			SetAnimPlayerState (0);
			CreateUnitView ();
		}
		if (fsm.GetTrigger ("activate")) {
			var result = Facade.TryInteract (Id, "press");
			// The icon is cancelled only on success, so a failed press leaves it showing.
			if (result.Success) {
				ActivateSuccesfull(result.Rewards);
				if (readyIcon != null) {
					readyIcon.Cancel ();
					readyIcon = null;
				}
			}
		}
	}
	protected void CreateUnitView()
	{
		string state = string.Empty;
		// The item code comes from the state name's suffix; int.Parse throws FormatException if
		// that suffix is not an integer.
		Calnorex.Game.Items.ItemStates.TryGetStateSufix (CurrentStateName, out state);
		int itemCode = int.Parse (state);
		
		var uf = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Game.Facades.Units.UnitFacade>("unitFacade");
		int unitLevel = uf.GetUnitLevel(itemCode);
		
		var props = new System.Collections.Generic.Dictionary<string, string> ();
		props.Add ("unitLevel", unitLevel.ToString ());
		
		var index = new Calnorex.Commons.Geometry.Index2 (GetTilePosition ().x, GetTilePosition ().y);
		var itemFactory = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Models.Items.Factories.ItemViewFactory> ("itemViewFactory");
		// The cast yields null if the factory returns another type, and the next line then throws.
		producedUnit = itemFactory.CreateUnitViewByCode (itemCode, index, props) as AvatarController;
		// Parented to the unit anchor with an identity local transform so it sits exactly on the
		// anchor.
		this.producedUnit.transform.parent = viewController.GetAnchor (UNIT_ANCHOR);
		this.producedUnit.transform.localScale = UnityEngine.Vector3.one;
		this.producedUnit.transform.localPosition = UnityEngine.Vector3.zero;
		this.producedUnit.transform.localRotation = UnityEngine.Quaternion.identity;
	}

	protected void RemoveUnitView()
	{
		UnityEngine.Object.Destroy (this.producedUnit.gameObject);
	}
	protected virtual void ActivateSuccesfull(System.Collections.Generic.IEnumerable<Calnorex.Commons.Models.Trades.ITradeValue> tradeValues)
	{
		ShowRewards (tradeValues);
		viewController.SetAnchorVisible (COLLECT_FX, true);
		
		var soundEvent = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent");
		soundEvent.NotifyEvent("FX",  "UnitProducer.Training");
		
		// The unit view goes only after rewards, collect effect and sound have been issued.
		RemoveUnitView ();
	}
	protected override void ProduceUnits (int itemCode, int quantity, bool fromInit)
	{
		var soundEvent = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent");

		soundEvent.NotifyEvent("Build", "workshop.Building" );

		StartCoroutine(ShowProduceUnit());
	}
	protected virtual System.Collections.IEnumerator ShowProduceUnit()
	{
		// WaitForSeconds uses scaled time, so the effects appear one game second after
		// ProduceUnits.
		yield return new UnityEngine.WaitForSeconds (1);
		viewController.SetAnchorVisible (CONSTRUCTION_ANCHOR, true);
		viewController.SetAnchorVisible (SPAWN_FX, true);
		viewController.SetAnchorVisible (COLLECT_FX, false);
		SetAnimPlayerState (1);
	}
	/// <summary>
	/// Static, so every workshop instance shares one stored card id.
	/// </summary>
	static int lastCardId;
	protected override void SetStoredCardIndex (int cardId)
	{
		lastCardId = cardId;
	}	
	protected override int GetStoredCardIndex ()
	{
		return lastCardId;
	}	
}
