/*
 * Restricts the interaction manager to objects with given ids. A string id parameter is split on
 * commas into an ids filter, while any other value is read as one int and gives a single id
 * filter; either is installed with SetInteractionFilter.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialFilterInteractionManagerByIdTask : AbstractSubTask
	{
		public TutorialFilterInteractionManagerByIdTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			IInteractionManager interactionManager = Context.Instance.GetObject<InteractionManager>("interactionManager");
			object id = GetParameterValue<object>("id");
			InteractionFilter filter;
			if (id is string) {
				filter = GetMultiFilter((string) id);
			} else {
				filter = GetSingleFilter();
			}
			interactionManager.SetInteractionFilter(filter);
			yield return null;
		}

		private InteractionFilter GetMultiFilter(string data) {
			string[] ids = data.Split(',');
			List<int> filteredIds = new List<int>();
			for (int i = 0; i < ids.Length; i++) {
				int value = -1;
				int.TryParse(ids[i], out value);
				// Negative ids are dropped, so '10,-1,12' filters on ids 10 and 12.
				if (value > -1) {
					filteredIds.Add(value);
				}
			}
			return InteractionFilter.IdsFilter(filteredIds);
		}

		private InteractionFilter GetSingleFilter() {
			// The id parameter is read a second time, now as an int.
			int id = GetParameterValue<int>("id");
			return InteractionFilter.IdFilter(id);
		}
	}
}
