/*
 * Tutorial step that turns all UI interaction back on or off through the shared
 * TutorialUIInteractionController, chosen by the boolean "enabled" parameter.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialSetAllInteractionsTask : AbstractSubTask
    {
        public TutorialSetAllInteractionsTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            TutorialUIInteractionController interaction
                = Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");

            bool enabled = GetParameterValue<bool>("enabled");
            // True maps to RestoreAllInteraction and false to DisableAllInteraction. The step
            // finishes after one yield either way.
            if (enabled)
            {
                interaction.RestoreAllInteraction();
            }
            else
            {
                interaction.DisableAllInteraction();
            }

            yield return null;
        }
    }
}
