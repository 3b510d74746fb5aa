/*
 * Handles taps on a mission marker. It plays a click sound keyed by the mission code and
 * dispatches a button-tap event. It then either enters the mission or shows a tooltip saying why
 * it can't. Services are fetched by name in Init, so Tap relies on Init having run. Only one
 * tooltip task exists at a time; each starts a coroutine that cancels it once a finger touches the
 * screen, which frees the slot for the next tooltip.
 */
using System.Collections;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.UI;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;

public class MissionInteractionStrategy : Actor, IInteractive
{
    protected PopupManager popupManager;
	protected InputFacade inputFacade;
    protected BasicEventManager eventManager;
    protected SwitchService switchService;
    protected InterpretSoundEvent interpretSoundEvent;

    public MissionController missionController;
    private ITask tooltipTask;

    public MissionInteractionStrategy()
    {
    }


    public virtual void StartPress(UnityEngine.Vector3 hitPos)
    {
    }

    public virtual void EndPress()
    {
    }

    public virtual void ChainedAction() { }

    public virtual void PressHeld() { }

    public virtual void StartSwipe() { }

    public virtual void Swiping() { }

    public virtual void EndSwipe() { }

    public virtual int SwipeType { get; set; }

    private int MissionCode
    {
        // A controller without a mission reports code 0, and that 0 is what the sound key and
        // filter matching then receive.
        get { return missionController.mission == null ? 0 : missionController.mission.Code; }
    }

    public override bool RequiresContext
    {
        get { return false; }
    }

    protected override void Init()
    {
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
        eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
        switchService = Context.Instance.GetObject<SwitchService>("switchService");
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
    }

    public void Tap(UnityEngine.Vector3 hitPos)
    {
        interpretSoundEvent.NotifyEvent("Click", MissionCode + ".tapFlag");
        eventManager.Dispatch(missionController.gameObject, new TapButtonEventArgs(missionController.gameObject.name));
        // The combat.ignoreLocks switch bypasses both the visibility check and the mission-lock
        // check.
        if (switchService.IsEnabled("combat.ignoreLocks"))
        {
            missionController.OnEnter();
        }
        else if (missionController.IsParentVisible)
        {
            // An owned mission gets its info tooltip first. When that tooltip is shown,
            // tooltipTask is set, so the locked tooltip below is skipped; an unlocked mission is
            // still entered.
            if (missionController.Owned)
            {
                ShowInfoTooltip();
            }
            if (missionController.IsMissionLocked())
            {
                ShowMissionLockedTooltip();
            }
            else
            {
                missionController.OnEnter();
            }
        }
        else
        {
            ShowTerritoryLockedTooltip();
            UnityEngine.Debug.Log("Territory locked");
        }

    }

    private void ShowMissionLockedTooltip()
    {
        // Ignored while another tooltip task is alive, so repeated taps don't stack tooltips.
        if (tooltipTask == null)
        {
            tooltipTask = missionController.GetLockedTooltipTask(this);
            Context.Instance.GetObject<TaskManager>("taskManager").Execute(tooltipTask);
            // The returned task must be a LevitateIconTask or this cast throws; the cast gives
            // access to the icon so ShowIcon(false) can be called on its tooltip.
            LevitateIconTask levitatingTask = (LevitateIconTask)tooltipTask;
            Calnorex.Game.View.Tooltips.BasicTootlip tooltip = levitatingTask.Icon.GetComponent<Calnorex.Game.View.Tooltips.BasicTootlip>();
            tooltip.ShowIcon(false);
            // The coroutine is started by method name, so renaming WaitAndRemoveTooltip breaks
            // this call.
            StartCoroutine("WaitAndRemoveTooltip");
        }

    }

    private void ShowTerritoryLockedTooltip()
    {
        if (tooltipTask == null)
        {
            tooltipTask = missionController.GetTerritoryLockedTask(this);
            Context.Instance.GetObject<TaskManager>("taskManager").Execute(tooltipTask);
            LevitateIconTask levitatingTask = (LevitateIconTask)tooltipTask;
            Calnorex.Game.View.Tooltips.BasicTootlip tooltip = levitatingTask.Icon.GetComponent<Calnorex.Game.View.Tooltips.BasicTootlip>();
            tooltip.ShowIcon(false);
            StartCoroutine("WaitAndRemoveTooltip");
        }

    }

    private void ShowInfoTooltip()
    {
        if (tooltipTask == null)
        {
            tooltipTask = missionController.GetInfoTask();
            // A null info task shows nothing and starts no removal coroutine.
            if (tooltipTask != null)
            {
                Context.Instance.GetObject<TaskManager>("taskManager").Execute(tooltipTask);
                StartCoroutine("WaitAndRemoveTooltip");
            }
        }
    }

    private IEnumerator WaitAndRemoveTooltip()
    {
        // Waits one frame at a time until at least one finger is on the screen, so the tooltip
        // stays up until the next touch.
        while (inputFacade.TotalFingersCount <= 0)
        {
            yield return null;
        }
        RemoveLockedTooltip();
    }

    private void RemoveLockedTooltip()
    {
        if (tooltipTask != null)
        {
            tooltipTask.Cancel();
            // Clearing the field reopens the slot that the Show methods check.
            tooltipTask = null;
        }
    }

    public virtual bool MatchFilter(InteractionFilter filter)
    {
        // Filters receive the mission code, which is 0 when there is no mission.
        return filter.MatchFilter(MissionCode);
    }
}
