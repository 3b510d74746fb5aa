/*
 * Drives a blocked gate whose rocks are cleared as the item moves through its upgrade states, and
 * shows an "Upcoming" tooltip on entry that closes on a touch change or after three seconds.
 * ItemConfigured matches three child objects to the state prefix, while StateUpgrading and
 * StateUpgradeReady use FirstTimeInState to switch effects once on entry and react to triggers on
 * each call. In UpgradeReady an "activate" trigger plays the explosion, hides the rocks and blocks
 * interaction, and WaitExplosion starts WaitAndTransform after 1.5 seconds if pressing is allowed.
 * A level-up handler places one construction sign and unregisters itself.
 */
using UnityEngine;

using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Events;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;
using Calnorex.Game.Tasks;

using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Game.View.Tooltips;

/// <summary>
/// Blocked underworld gate controller.
/// </summary>
public class LockedUnderworldGateController : BuildingController 
{
	protected 	const 	string 					SIGN_ANCHOR	= "signAnchor";
	
	private		InputFacade 					inputFacade;
	protected 	BuildingUnlockPopup 			unlockPopup;
	protected 	BuildingUpgradePopup 			upgradePopup;
	protected 	BasicEventManager 				eventManager;
	
	private 	InterpretSoundEvent 			interpretSoundEvent;
	private		WorldSwitcher					worldSwitcher;
	
	private 	TaskStatus						tooltipTask;
	int fingerCount = 0;
	
	/// <summary>
	/// Set once the explosion has played during the current stay in UpgradeReady, so later calls in
	/// which the activate trigger still tests true do nothing more; reset on the first call in that
	/// state.
	/// </summary>
	private bool exploted = false;
	
	protected override float waitForTransformTime
    {
		get
		{
			return 4.0f;
		}
	}
	
	/// <summary>
	/// The average side length divided by maxZoom becomes the lerp factor, which Mathf.Lerp clamps
	/// to 0..1, so the result is that average capped at 20: width 10 and height 6 give 8, while 30
	/// by 30 gives 1.5, clamped to 1, so 20.
	/// </summary>
	public override float GetTargetZoom()
	{
		float maxSize = (Width + Height) / 2.0f;
		float minSize = 0.0f;
		float maxZoom = 20.0f;
		float zoomAmount = maxSize / (maxZoom - minSize);
		float newZoomSize = Mathf.Lerp(minSize, maxZoom, zoomAmount);
		return newZoomSize;
	}
	
	protected override Vector3 CenterOffset
    {
		get 
		{
			return new Vector3(0.0f, -5.0f, 0.0f);
		}
	}

	
	protected override void Init()
	{
		// dependencies header
		base.Init();		
		interpretSoundEvent 						= Context.Instance.GetObject<InterpretSoundEvent> ("interpretSoundEvent");
		worldSwitcher								= Context.Instance.GetObject<WorldSwitcher> ("worldSwitcher");
		
		// event handlers
		eventManager								= Context.Instance.GetObject<BasicEventManager> ("basicEventManager");
		// Registered here and removed either by HandleLevelUp after the sign is placed or in
		// Removing.
		eventManager.AddHandler<TransformItemEventArgs>(HandleLevelUp);
		
		inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
	}

	protected override void ItemConfigured()
	{
		base.ItemConfigured();
		
		string item;
		// item receives the prefix of the current state name; rocks show while waiting or
		// upgrading, the removing effect only while upgrading and the explosion only once the
		// upgrade is ready, so the scene matches the state whenever the item is configured.
		ItemStates.TryGetStatePrefix(fsm.CurrentState.Name, out item);
		
		GameObject target = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_rocks");
		target.SetActive(item == ItemStates.Waiting || item == ItemStates.Upgrading);
		
		target = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_removingFx");
		target.SetActive(item == ItemStates.Upgrading);
		
		target = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_rocksExplosion");
		target.SetActive(item == ItemStates.UpgradeReady);
	
	}
	
	public override void Select()
	{
		base.Select ();
	}	

	public override void Enter()
	{
		base.Enter ();
		
		if (tooltipTask == null || !tooltipTask.Running)
		{
			ITask t = GetInfoTask();
			
			tooltipTask = taskManager.Execute(t, string.Empty);
			
			LevitateIconTask tooltip = (LevitateIconTask) t;
			
			BasicTootlip basicTooltip = tooltip.Icon.GetComponent<BasicTootlip>();
			
			basicTooltip.ShowIcon(false);
				
			StartCoroutine("EvalFingerInput");
			StartCoroutine("WaitToCloseTooltip");
		}
	}

	protected override void StateUpgrading()
    {
		// The removing effect is switched on once on entering Upgrading, matching what
		// ItemConfigured shows for that state.
		if (fsm.FirstTimeInState())
		{
			GameObject particle = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_removingFx");
			particle.SetActive(true);
		}
		
        // EndReady and StartReady are each called only when isReadyForAction flips, so entering
        // Upgrading ends ready mode once and entering UpgradeReady starts it once.
        if (isReadyForAction)
        {
            isReadyForAction = false;
            InteractionStrategy.EndReady();
        }

        if (fsm.GetTrigger("accelerate"))
        {
            Facade.TryInteract(Id, ItemActions.Accelerate, new OperationFlag[0]);
        }

        if (fsm.GetTrigger("info"))
        {
            Info();
        }
    }

    protected override void StateUpgradeReady()
    {
		// Until activation the ready icon is recreated whenever it is missing or has stopped, run
		// in the LateUpdate loop under the current world's id; once transforming is set it is no
		// longer recreated.
		if (!transforming)
		{
			if (readyIcon == null || !readyIcon.Running)
	        {
	            readyIcon = TaskManager.Execute(
	                    GetReadyTask(),
	                    TaskExecutionOption.None,
	                    TaskExecutionLoop.LateUpdate,
	                    worldSwitcher.CurrentWorldId
	            );
	        }	
		}
		
		// On entering UpgradeReady the removing effect is turned off and the explosion guard
		// reset, so each entry into the state can play the explosion once.
		if (fsm.FirstTimeInState())
		{
			GameObject particle = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_removingFx");
			particle.SetActive(false);
			exploted = false;
		}
		
        if (fsm.TestTrigger("activate") && exploted == false)
        {
			// The ready icon is cancelled and cleared so it vanishes as the explosion plays.
			if (readyIcon != null)
			{
				readyIcon.Cancel();
				readyIcon = null;
			}
			
			interpretSoundEvent.NotifyEvent ("FX", "UnderworldGate.Unlocking");
			
			GameObject particle = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_rocksExplosion");
			// Explosion on and rocks off is the same pair ItemConfigured shows for UpgradeReady.
			particle.SetActive(true);
			
			particle = UnityUtils.GetGameObjectByName (viewController.gameObject, "underworldGate_rocks");
			particle.SetActive(false);
			
			exploted = true;
			StartCoroutine(WaitExplosion());

			// prevent interaction with the building till the task is finished
			transforming = true;
        }

        if (!isReadyForAction) 
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }
    }
	
	private ITask GetInfoTask()
	{
		Dictionary<string, object> specificTooltipData = new Dictionary<string, object>();
		specificTooltipData.Add("type", "Upcoming");
		specificTooltipData.Add("itemName", this.Facade.GetViewDefinitionById(this.Id).Name);
		
		// Anchored at ReadyIconContainer, the same anchor the ready icon uses.
		return new GameMapTooltipTask(this.viewController.GetAnchor("ReadyIconContainer"),
		                              new Vector3(0.0f, 3.0f, 0.0f),
		                              null,
		                              "Popups/UpcomingFeatureTooltip",
		                              specificTooltipData);
	}
	
	private IEnumerator EvalFingerInput()
	{
		fingerCount = inputFacade.TotalFingersCount;
		
		while(fingerCount == inputFacade.TotalFingersCount)
		{
			yield return null;
		}
		
		EndTooltip();
	}
	
	private IEnumerator WaitToCloseTooltip()
	{
		yield return new WaitForSeconds(3.0f);
		
		EndTooltip();
	}
	
	private void EndTooltip()
	{
		CancelTooltipTask();
		
		// Stops only the tooltip coroutines; WaitExplosion and WaitAndTransform keep running.
		StopCoroutine("EvalFingerInput");
		StopCoroutine("WaitToCloseTooltip");
		
		RestoreZoom();
	}
	
	private void RestoreZoom()
	{
		TownInteractionStrategy s = (TownInteractionStrategy)InteractionStrategy;
		
		s.RestorePreviousZoom();
	}
	
	private void CancelTooltipTask()
	{
		tooltipTask.Cancel();
	}
	
	/// <summary>
	/// The empty body replaces the base behavior, so nothing runs when ShowUpgrade is called on
	/// this gate.
	/// </summary>
	protected override void ShowUpgrade()
	{
	}
	
	/// <summary>
	/// Waits 1.5 seconds for the explosion, then starts WaitAndTransform by name only if the facade
	/// reports that Press can succeed; otherwise no transform is started here.
	/// </summary>
	private IEnumerator WaitExplosion()
	{
		yield return new WaitForSeconds(1.5f);
			
		if (Facade.CanInteract(Id, ItemActions.Press, new OperationFlag[0]).Success)
		{
			StartCoroutine("WaitAndTransform");
		}
		
	}
	
	protected override ITask GetReadyTask()
    {
        return new GameLevitateReadyIconTask(viewController.GetAnchor("ReadyIconContainer"), InteractionStrategy);
    }

    protected void HandleLevelUp(object sender, TransformItemEventArgs evt)
    {
        // The handler does not look at which item the event concerns, and IsUpgradeLocked returns
        // false, so the first TransformItemEventArgs received unregisters the handler and places a
        // single sign.
        if (!IsUpgradeLocked())
        {
            RemoveLevelUpHandler();
            CreateReadyToUpgradeSign();
        }
    }
	
	protected int GetUnlockLevel()
	{
		// Lock level of the Upgrade action from the Waiting state, whereas the locked popup
		// reports the Press action's level.
		return Facade.GetLockLevel(Code, ItemStates.Waiting, ItemActions.Upgrade);
	}
	
	protected void CreateReadyToUpgradeSign()
	{
		GameObject prefab = Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Buildings/ConstructionSign")) as GameObject;
		prefab.transform.parent = viewController.GetAnchor(SIGN_ANCHOR);
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one; // to avoid storing scale in assets when assigning parent
	}
	
	protected void RemoveLevelUpHandler()
	{
		eventManager.RemoveHandler<TransformItemEventArgs>(HandleLevelUp);
	}
	
	protected bool IsUpgradeLocked()
	{
		return false;
	}
	
	protected override void OnEnter()
    {
    }
	
	protected override bool GetIsBroken()
    {
        return true;
    }
	
	protected void ShowLockedActionPopup()
    {
		// Creates a fresh unlock popup on each call and stores it so HandleOnApplyCard can close
		// it; it is filled with the item name and the Press unlock level, shown, and the locked
		// sound is played.
		unlockPopup = popupManager.Create<BuildingUnlockPopup>("BuildingUnlockPopup", null);
		
		string itemName = this.Facade.GetViewDefinitionById(this.Id).Name;
		int unlockLevel = Facade.GetLockLevel(Code, ItemStates.Waiting, ItemActions.Press);
		
		unlockPopup.SetData(itemName, unlockLevel);
        popupManager.Show(unlockPopup);
		Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent").NotifyEvent ("Locked","Building");
    }
	
	protected void HandleOnApplyCard(int id)
	{
		unlockPopup.Close();
	}
	
	protected override void Removing()
    {
        // eventManager is set only in Init, so the check covers an item removed before Init ran.
        if (eventManager != null)
        {
            eventManager.RemoveHandler<TransformItemEventArgs>(HandleLevelUp);
        }

        base.Removing();
    }

	protected void HandleOnApplyUpgrade()
    {
        fsm.SetTrigger("upgraded");
        upgradePopup.Close();
    }
	
}
