/*
 * Turns interaction on or off as a whole: enable true installs the default filter and false the
 * lock-all filter, replacing whatever filter was set before, such as one from the code or id
 * filter tasks. The enable parameter is required.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialFilterInteractionManagerTask : AbstractSubTask
	{
		public TutorialFilterInteractionManagerTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			IInteractionManager interactionManager = Context.Instance.GetObject<IInteractionManager>("interactionManager");
			bool enable = GetParameterValue<bool>("enable");
			InteractionFilter filter;
			if (enable) {
				filter = InteractionFilter.DefaultFilter();
			} else {
				filter = InteractionFilter.LockAllFilter();
			}
			interactionManager.SetInteractionFilter(filter);
			yield return null;
		}
	}
}
