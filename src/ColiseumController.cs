/*
 * Shows an "Upcoming" tooltip above the building's center anchor each time it is entered, unless
 * one is still running. The tooltip closes on the first change in the touch count or after three
 * seconds, whichever comes first. Closing cancels the tooltip task, stops both waiting coroutines
 * and restores the zoom saved by the town interaction strategy. The localization replacements add
 * the item name and the current arena category to those of the building info card.
 */
using UnityEngine;

using Calnorex.Commons.Contexts;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;
using Calnorex.Commons.Tasks.Misc;
using System.Collections.Generic;
using Calnorex.Game.View.Tooltips;
using System.Collections;

public class ColiseumController : BuildingController
{	
	private InputFacade inputFacade;
	
	private ArenaFacade arenaFacade;

	
	private TaskStatus	tooltipTask;
	
	/// <summary>
	/// Touch count sampled when the tooltip opens; adding or lifting any finger afterwards makes
	/// the live count differ, which closes the tooltip.
	/// </summary>
	int fingerCount = 0;
	
	protected override void Init ()
	{
		base.Init();
		
		arenaFacade = Context.Instance.GetObject<ArenaFacade> ("arenaFacade");
		inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
	}
	
	public override void Enter()
	{
		base.Enter ();
		
		// A tooltip task that is still running blocks a second tooltip, so repeated entries do not
		// stack them.
		if (tooltipTask == null || !tooltipTask.Running)
		{
			ITask t = GetInfoTask();
			
			tooltipTask = taskManager.Execute(t, string.Empty);
			
			LevitateIconTask tooltip = (LevitateIconTask) t;
			
			BasicTootlip basicTooltip = tooltip.Icon.GetComponent<BasicTootlip>();
			
			basicTooltip.ShowIcon(false);
				
			// Started by name because only coroutines started with a string can be stopped by the
			// StopCoroutine(string) calls in EndTooltip.
			StartCoroutine("EvalFingerInput");
			StartCoroutine("WaitToCloseTooltip");
		}
		
	}
	
	private ITask GetInfoTask()
	{
		Dictionary<string, object> specificTooltipData = new Dictionary<string, object>();
		specificTooltipData.Add("type", "Upcoming");
		specificTooltipData.Add("itemName", this.Facade.GetViewDefinitionById(this.Id).Name);
		
		return new GameMapTooltipTask(this.viewController.GetAnchor("center"),
		                              new Vector3(0.0f, 3.0f, 0.0f),
		                              null,
		                              "Popups/UpcomingFeatureTooltip",
		                              specificTooltipData);
	}
	
	public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
			Dictionary<string, object> locReplaceObj = CreateInfoCard().GetLocReplaceObject();
			
			locReplaceObj["infoId"] = this.Facade.GetViewDefinitionById(Id).Name;
			CategoryDefinition currentCategory = this.arenaFacade.GetCurrentCategory();
			// Type and level are joined with no separator, so a category of type Gold at level 2
			// gives "Gold2".
			locReplaceObj["categoryId"] = currentCategory.Type + "" + currentCategory.Level;
			
			return locReplaceObj;
        }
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
		
		// Stops whichever of the two closing coroutines did not fire, so EndTooltip runs once per
		// tooltip; WaitAndTransform keeps running.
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
	
	protected override ICard CreateInfoCard()
    {
        return BuildingInfoCard.Create(null, Facade.GetViewDefinitionById(Id), 1, 1, false);
    }
}
