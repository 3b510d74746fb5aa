/*
 * Tutorial step that enables or disables interaction for one UI object, named by the "path"
 * parameter, through the shared TutorialUIInteractionController.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialSetUIObjInteractionTask : AbstractSubTask
    {
        public TutorialSetUIObjInteractionTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            TutorialUIInteractionController interaction
                = Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");

            string path = GetParameterValue<string>("path");
            bool enabled = GetParameterValue<bool>("enabled");

            // The change is made before the single yield, so it is already in place when the first
            // Update step returns.
            interaction.SetEnabled(path, enabled);

            yield return null;
        }
    }
}
