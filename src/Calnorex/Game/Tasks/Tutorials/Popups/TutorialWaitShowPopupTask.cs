/*
 * Tutorial step that suspends until the named popup is shown. Update hooks OnPopupShown into the
 * event manager and polls a flag each frame, and the handler clears that flag to let Update
 * finish.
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
    public class TutorialWaitShowPopupTask : AbstractSubTask
    {
        private bool waiting;

        public TutorialWaitShowPopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            string popupName = GetParameterValue<string>("popupName");

            // Injectar a BasicEventManager
            BasicEventManager eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

            eventManager.AddHandler<ShowPopupEventArgs>(OnPopupShown, popupName);
            waiting = true;
            while (waiting)
            {
                yield return null;
            }
            // The handler is removed only after the wait ends. An iterator dropped while still
            // looping leaves OnPopupShown registered.
            eventManager.RemoveHandler<ShowPopupEventArgs>(OnPopupShown);
        }

        private void OnPopupShown(object sender, ShowPopupEventArgs args)
        {
            waiting = false;
        }
    }
}
