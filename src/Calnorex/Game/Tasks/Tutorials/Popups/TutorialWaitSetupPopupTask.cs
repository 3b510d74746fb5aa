/*
 * Tutorial step that suspends until the named popup raises its setup event. Update registers
 * OnPopupSetup and yields frame by frame on a shared flag, and that handler clears the flag to end
 * the wait.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Events.Popups;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
    public class TutorialWaitSetupPopupTask : AbstractSubTask
    {
        private bool waiting;

        public TutorialWaitSetupPopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            string popupName = GetParameterValue<string>("popupName");

            // Injectar a BasicEventManager
            BasicEventManager eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

            eventManager.AddHandler<SetupPopupEventArgs>(OnPopupSetup, popupName);
            waiting = true;
            while (waiting)
            {
                yield return null;
            }
            // Runs only once the flag is cleared. A coroutine abandoned inside the loop never gets
            // here, and its handler stays attached to the event manager.
            eventManager.RemoveHandler<SetupPopupEventArgs>(OnPopupSetup);
        }

        private void OnPopupSetup(object sender, SetupPopupEventArgs args)
        {
            waiting = false;
        }
    }
}
