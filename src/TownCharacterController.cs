/*
 * Gives town characters a tap-to-show tooltip that closes on its own. Tap opens the tooltip as a
 * levitating icon task and notifies a click sound event. Updating closes the tooltip after three
 * seconds, or as soon as the number of active fingers differs from the count taken when it opened.
 * Removing also closes any tooltip still open.
 */
using UnityEngine;
using Calnorex.Game.Effects;
using Calnorex.Commons.Tasks;
using Calnorex.Game.View.Tooltips;
using Calnorex.Commons.Tasks.Misc;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Randoms;

public class TownCharacterController : TownWandererController
{
    private const float SHOWING_TOOLTIP_SECS = 3f;
  
    protected TaskManager taskManager;
    protected EffectsManager effectsManager;
    protected InputFacade inputFacade;
    protected InterpretSoundEvent interpretSoundEvent;

    private int tooltipFingersCount;
    private float tooltipElapsedTime;
    private TaskStatus tooltipTask;

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// Sent to the tooltip prompt as its "type" parameter; subclasses override it.
    /// </summary>
    protected virtual string TooltipType
    {
        get { return "NONE"; }
    }

    protected virtual string TooltipAnchor
    {
        get { return "TooltipAnchor"; }
    }

    /// <summary>
    /// True while the tooltip task exists and has not completed.
    /// </summary>
    private bool ShowingTooltip
    {
        get { return tooltipTask != null && !tooltipTask.Completed;}
    }

    protected override void Init()
    {
        base.Init();

        inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
        effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
    }

    protected void CreateSimpleFX(string fxPrefab)
    {
        effectsManager.SpawnSingleParticle(fxPrefab, ItemsRootController.Instance.transform, GetPosition());
    }

    public void Tap()
    {
        ShowTooltip();
        interpretSoundEvent.NotifyEvent("Click", "TownCharacter");
    }

    /// <summary>
    /// Ignored while a tooltip is already showing, so repeated taps do not stack tooltips.
    /// </summary>
    protected virtual void ShowTooltip()
    {
        if(!ShowingTooltip)
        {
            tooltipFingersCount = inputFacade.ActiveFingersCount;
            tooltipElapsedTime = 0f;
            LevitateIconTask task = GetInfoTooltipTask();
            tooltipTask = taskManager.Execute(task, "");
            BasicTootlip tooltip = task.Icon.GetComponent<BasicTootlip>();
            tooltip.ShowIcon(false);
        }
    }

    private LevitateIconTask GetInfoTooltipTask()
    {
        var promptParameters = new Dictionary<string, object>();
        promptParameters.Add("type", TooltipType);
        return new GameMapTooltipTask(viewController.GetAnchor(TooltipAnchor), new Vector3(0f, SHOWING_TOOLTIP_SECS, 0f), InteractionStrategy, "Popups/UpcomingFeatureTooltip", promptParameters);
    }

    /// <summary>
    /// Cancels only an unfinished task, but always drops the reference.
    /// </summary>
    private void CloseTooltip()
    {
        if(ShowingTooltip)
        {
            tooltipTask.Cancel();
        }
        tooltipTask = null;
    }

    protected override void Updating()
    {
        base.Updating();

        if(ShowingTooltip)
        {
            tooltipElapsedTime += Time.deltaTime;
            // For example, opening the tooltip with one finger down and then lifting that finger
            // closes it early.
            if(tooltipFingersCount != inputFacade.ActiveFingersCount || tooltipElapsedTime >= SHOWING_TOOLTIP_SECS)
            {
                CloseTooltip();
            }
        }
    }

    protected override void Removing()
    {
        base.Removing();
        CloseTooltip();
    }

}
