/*
 * Tutorial step that blocks until the named button is tapped. Update registers OnButtonTapped with
 * the event manager and spins one frame at a time on a flag, and the handler ends the wait.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.UI;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialWaitButtonTappedTask : AbstractSubTask
    {
        private bool waiting;

        public TutorialWaitButtonTappedTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            string buttonName = GetParameterValue<string>("buttonName");

            // Injectar a BasicEventManager
            BasicEventManager eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

            // Configurar un handler de evento para saber el resultado del tap
            eventManager.AddHandler<TapButtonEventArgs>(OnButtonTapped, buttonName);
            // The flag is set after the handler is registered, and nothing listens before this
            // step runs, so a tap made earlier is not seen.
            waiting = true;
            while (waiting)
            {
                yield return null;
            }
            // Reached only after a tap. If the coroutine is dropped while waiting, the handler
            // stays attached.
            eventManager.RemoveHandler<TapButtonEventArgs>(OnButtonTapped);
        }

        private void OnButtonTapped(object sender, TapButtonEventArgs args)
        {
            waiting = false;
        }
    }
}
