/*
 * Forwards tutorial service events to the TutorialFacade: an available tutorial runs at once, and
 * instant messages run with the event's original args.
 */
using UnityEngine;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Commons.Facades.Tutorials;

public class TutorialsManager : Actor {

    public TutorialFacade TutorialFacade;
    public WorldSwitcher WorldSwitcher;

    private TutorialServiceEventArgs lastEvent;

	public void OnTutorialAvailable(object sender, TutorialServiceEventArgs eventArgs) {
		TutorialFacade.ExecuteCurrentTutorial(eventArgs.OriginalArgs);
	}

    public void OnInstantMessageAvailable(object sender, TutorialServiceEventArgs eventArgs) {
        // An args object equal to the last one handled is skipped, so a repeated event shows its
        // messages only once.
        if(eventArgs != lastEvent){
            lastEvent = eventArgs;
            TutorialFacade.ExecuteInstantMessages(eventArgs.OriginalArgs, eventArgs.InstantMessages);
        }
    }
    
}
