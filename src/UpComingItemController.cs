/*
 * Runs a placeholder building for an upcoming feature. Entering it shows a tooltip task above its
 * center anchor, naming the item. Two coroutines then race to close that tooltip: one waits for
 * any change in finger count, the other for three seconds. Whichever finishes first cancels the
 * task, stops both coroutines and restores the previous camera zoom. It also serves as a screen
 * and world target at its Center.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Game.Facades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.View.Tooltips;
using System.Collections;
using System.Collections.Generic;

public class UpComingItemController : FortressItemController, IScreenTargetable, IWorldTargetable
{
    InputFacade inputFacade;

    TaskStatus tooltipTask;

    int fingerCount;
    TaskManager taskManager;

	#region IScreenTargetable & IWorldTargetable implementation

	public Vector3 WorldPosition
	{
		get { return Center; }
	}

	public Vector2 GetScreenPosition( Vector3 offset )
	{
        Vector3 v = WorldPosition + offset;
        Vector2 screenPosition = (Vector2)CameraControllerProxy.Instance.GetScreenPosition(v);
        return screenPosition;
	}

	#endregion		

	protected override void Init()
    {
        base.Init();

        inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");

        // Moves the center anchor to the item's local origin, so the tooltip attached to it sits
        // there.
        viewController.GetAnchor("center").localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns the zoom needed to see the building, interpolated
    /// from the mean of its width, depth and height.
    /// </summary>
	public override float GetTargetZoom()
    {
        float magicNumber = (float)(Width+Depth+Height)/3f;
        float minZoom = 5f;
        float maxZoom = 20f;
        float t = magicNumber / (maxZoom - minZoom);
        return Mathf.Lerp(minZoom, maxZoom, t);

    }

    /// <summary>
    /// Opens at most one tooltip at a time. The cast relies on GetInfoTask's task being a
    /// LevitateIconTask, whose icon's BasicTootlip then hides its icon.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        if (tooltipTask == null || !tooltipTask.Running)
        {
			ITask task = GetInfoTask();
            tooltipTask = taskManager.Execute(task, string.Empty);

            LevitateIconTask levitateTask = (LevitateIconTask)task;

            BasicTootlip tooltip = levitateTask.Icon.GetComponent<BasicTootlip>();
            tooltip.ShowIcon(false);

            StartCoroutine(EvalFingerInput());
            StartCoroutine(WaitToCloseTooltip());
        }
    }
        
		
	private ITask GetInfoTask()
	{
        // The tooltip sits above the center anchor, offset by the view definition's height.
        var replaceObj = GetReplaceObject();
        ViewDefinition viewDefinition = Facade.GetViewDefinitionById(Id);
		return new GameMapTooltipTask(viewController.GetAnchor("center"), new Vector3(0,viewDefinition.GetHeight(Id),0), null, "Popups/UpcomingFeatureTooltip",replaceObj);
	}

    protected virtual Dictionary<string,object> GetReplaceObject()
    {
        var replaceObj = new Dictionary<string, object>();
        replaceObj.Add("type", "Upcoming");
        replaceObj.Add("itemName", Facade.GetViewDefinitionById(Id).Name);
        return replaceObj;
    }

    /// <summary>
    /// Records the finger count on entry; any later change, whether a finger goes down or comes up,
    /// ends the tooltip.
    /// </summary>
    IEnumerator EvalFingerInput()
    {
        fingerCount = inputFacade.TotalFingersCount;

        while (fingerCount == inputFacade.TotalFingersCount)
            yield return null;

        EndTooltip();
    }

    IEnumerator WaitToCloseTooltip()
    {
        yield return new WaitForSeconds(3f);
        EndTooltip();
    }

    /// <summary>
    /// StopAllCoroutines also stops whichever waiting coroutine has not fired, so each tooltip is
    /// ended only once.
    /// </summary>
    void EndTooltip()
    {
        CancelTooltipTask();
        StopAllCoroutines();
        RestoreZoom();
    }

    void RestoreZoom()
    {
        // The cast assumes the interaction strategy is a TownInteractionStrategy, which keeps the
        // zoom that was in use before this item was focused.
        TownInteractionStrategy strategy = (TownInteractionStrategy)InteractionStrategy;
        strategy.RestorePreviousZoom();
    }


    void CancelTooltipTask()
    {
        tooltipTask.Cancel();
    }
}
