/*
 * Suspends the task until the ActorController passed as "target" reports Initialized, checking
 * once per frame.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Actor
{
    public class WaitForInitializationSubTask : AbstractSubTask
    {
        public WaitForInitializationSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return false;
        }

        public override IEnumerator Update()
        {
            ActorController target = GetParameterValue<ActorController>("target");

            // An actor that is already initialized ends the task with no frame yielded; one that
            // never initializes keeps it waiting indefinitely.
            if (!target.Initialized)
            {
                while (!target.Initialized)
                    yield return null;
            }
        }
    }
}
