/*
 * Controls a forge building: entering is handed to ForgeFacade, and the zoom target grows with the
 * building's size. Tooltip teardown cancels the tooltip task, stops this object's coroutines and
 * restores the previous zoom. It is reached after three seconds, or as soon as the number of
 * touching fingers changes.
 */
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Popups;


using Calnorex.Game.Facades.Forge;
using Calnorex.Game.Models.Cards;

using System.Collections;

using 			UnityEngine;

public class ForgeController : BuildingController
{
	private InputFacade   inputFacade;
	private TaskStatus    tooltipTask;
	private int			  fingerCount;
	private TaskManager   taskManager;
	private ForgeFacade   forgeFacade;
	private PopupManager  PopupManager;

	protected override void Init()
	{
		base.Init();

	    inputFacade  = Context.Instance.GetObject<InputFacade>("inputFacade") ;
        taskManager  = Context.Instance.GetObject<TaskManager>("taskManager");
	    forgeFacade  = Context.Instance.GetObject<ForgeFacade>("forgeFacade");
	    PopupManager = Context.Instance.GetObject<PopupManager>("popupManager");
	}

	public override float GetTargetZoom()
	{
		// The average of the three dimensions is scaled over the 15-unit zoom range. Sizes of 3, 3
		// and 3 give lerpValue 0.2 and zoom 8. Because Mathf.Lerp clamps, an average of 15 or more
		// gives 20.
		float maxSize   = (Width + Depth + Height) / 3;
		float minZoom   = 5;
		float maxZoom   = 20;
		float lerpValue = maxSize / (maxZoom - minZoom);
		float zoom      = Mathf.Lerp(minZoom, maxZoom, lerpValue);
		return zoom;
	}

	public override void Enter()
	{
		forgeFacade.Enter();
	}

	private IEnumerator EvalFingerInput()
	{
	    fingerCount  = inputFacade.TotalFingersCount;

  		while(fingerCount == inputFacade.TotalFingersCount)
  		{
  			yield return null;
  		}

  		EndTooltip();
	}

	private IEnumerator WaitToCloseTooltip()
	{
		yield return new WaitForSeconds(3);
		EndTooltip();
	}

	private void EndTooltip()
	{
		CancelTooltipTask();
		StopAllCoroutines();
		RestoreZoom();
	}

	private void RestoreZoom()
	{
		TownInteractionStrategy townInteractionStrategy = (TownInteractionStrategy) InteractionStrategy;
		townInteractionStrategy.RestorePreviousZoom();
	}

	private void CancelTooltipTask()
	{
		tooltipTask.Cancel();
	}
}
