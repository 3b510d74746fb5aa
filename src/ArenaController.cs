/*
 * Runs the arena building on top of the generic building controller. Init resolves the arena and
 * input facades after base setup, and Enter hands control to the arena facade. LocReplaceObj adds
 * the building name and current arena category to the info card's localization map. The tooltip
 * helpers share one exit path: the finger watcher and the three-second timer both end in
 * EndTooltip, which cancels the tooltip task, stops coroutines and restores the camera zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Models.Town;

using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models.Arena.Definitions;

public class ArenaController : BuildingController
{
    //Injections
    private InputFacade inputFacade;
    private ArenaFacade arenaFacade;

    //Local
    private TaskStatus tooltipTask;
    private int fingerCount;

    protected override void Init()
    {
        base.Init();
        arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
        inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
    }

    public override void Enter()
    {
        arenaFacade.Enter();
    }

    private ITask GetInfoTask() 
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("type", "Upcoming");
        // The item name comes from the view definition looked up by Id, not by the current Code.
        parameters.Add("itemName", Facade.GetViewDefinitionById(Id).Name);

        return new GameMapTooltipTask(viewController.GetAnchor("center"),
            new Vector3(0, 3, 0), null, "Popups/UpcomingFeatureTooltip", parameters);
    }

    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            var context = CreateInfoCard().GetLocReplaceObject();
            context["infoId"] = Facade.GetViewDefinitionById(Id).Name;
            CategoryDefinition cDef = arenaFacade.GetCurrentCategory();
            // Type and Level are joined with no separator, so a type "Gold" at level 2 gives
            // "Gold2".
            context["categoryId"] = string.Concat(cDef.Type, cDef.Level);
            return context;
        }
    }

    private IEnumerator EvalFingerInput()
    {
        fingerCount = inputFacade.TotalFingersCount;
        // Polls once per frame and exits on any change from the snapshot, whether a finger is
        // added or lifted.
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
        // Stopping every coroutine ends whichever of the finger watcher or timer did not fire,
        // along with any other coroutine on this component.
        StopAllCoroutines();
        RestoreZoom();
    }

    private void RestoreZoom()
    {
        // This is a direct cast, so a strategy of another type throws InvalidCastException instead
        // of being skipped.
        TownInteractionStrategy strategy = (TownInteractionStrategy)InteractionStrategy;
        strategy.RestorePreviousZoom();
    }

    private void CancelTooltipTask()
    {
        tooltipTask.Cancel();
    }

    protected override ICard CreateInfoCard()
    {
        // Uses fixed upgrade and level arguments of 1 instead of the facade lookups the base card
        // uses.
        return BuildingInfoCard.Create(null, Facade.GetViewDefinitionById(Id), 1, 1);
    }
}
