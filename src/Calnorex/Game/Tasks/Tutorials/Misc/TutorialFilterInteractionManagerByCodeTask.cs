/*
 * Restricts the interaction manager to objects matching given codes. A string code parameter is
 * read as a comma-separated list and becomes a codes filter; any other value is read as one int
 * and becomes a single code filter. The result is installed with SetInteractionFilter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialFilterInteractionManagerByCodeTask : AbstractSubTask
	{
		public TutorialFilterInteractionManagerByCodeTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			IInteractionManager interactionManager = Context.Instance.GetObject<IInteractionManager>("interactionManager");
			object code = GetParameterValue<object>("code");
			InteractionFilter filter;
			if (code is string) {
				filter = GetMultiFilter((string) code);
			} else {
				filter = GetSingleFilter();
			}
			interactionManager.SetInteractionFilter(filter);
			yield return null;
		}

		private InteractionFilter GetMultiFilter(string data) {
			string[] codes = data.Split(',');
			List<int> filteredCodes = new List<int>();
			for (int i = 0; i < codes.Length; i++) {
				int value = -1;
				int.TryParse(codes[i], out value);
				// Negative entries are dropped, so '2,-1,4' filters on codes 2 and 4.
				if (value > -1) {
					filteredCodes.Add(value);
				}
			}
			return InteractionFilter.CodesFilter(filteredCodes);
		}

		private InteractionFilter GetSingleFilter() {
			// The code parameter is read again, this time as an int.
			int code = GetParameterValue<int>("code");
			return InteractionFilter.CodeFilter(code);
		}
	}
}
