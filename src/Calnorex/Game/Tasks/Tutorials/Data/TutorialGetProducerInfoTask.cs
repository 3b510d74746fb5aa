/*
 * Reads the required int code parameter, asks the producer facade for that producer's productivity
 * and writes the result to the output parameter, then ends after yielding once; AtOnce returns
 * true for this task.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Producers;

namespace Calnorex.Game.Tasks.Tutorials.Data
{
	public class TutorialGetProducerInfoTask : AbstractSubTask
	{
		public TutorialGetProducerInfoTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			int code = GetParameterValue<int>("code");
			ProducerFacade facade = Context.Instance.GetObject<ProducerFacade>("producerFacade");
			SetParameterValue("output", facade.GetProductivity(code));
			yield return null;
		}
	}
}
