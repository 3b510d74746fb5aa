/*
 * Tutorial step that asks the shared TutorialUIInteractionController for the targetable at the
 * "path" parameter, stores it in "output" and ends after one yield.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialGetUITargetableTask : AbstractSubTask
    {
        public TutorialGetUITargetableTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            TutorialUIInteractionController interaction 
                = Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");

            string path = GetParameterValue<string>("path");

            // Whatever GetTargetable returns is passed on unchanged.
            SetParameterValue("output", interaction.GetTargetable(path));

            yield return null;
        }
    }
}
