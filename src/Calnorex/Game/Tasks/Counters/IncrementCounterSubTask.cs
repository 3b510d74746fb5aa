using System.Collections.Generic;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Counters
{
    /// <summary>
    /// Adds one to the counter; a tutorial's script ends with it to mark the tutorial done.
    /// </summary>
    public class IncrementCounterSubTask : AbstractSubTask
    {
        public IncrementCounterSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override System.Collections.IEnumerator Update()
        {
            var counterFacade = Context.Instance.GetObject<CounterFacade>("counterFacade");
            counterFacade.IncrementCounter(GetParameterValue<int>("counter"));
            yield return null;
        }
    }
}
