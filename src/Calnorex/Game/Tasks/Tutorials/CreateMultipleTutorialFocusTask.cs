/*
 * Runs a configured task once per element of the list parameter and collects each run's output
 * into outputList. The task is createTutorialFocus unless taskName names another. One parameter
 * list is copied from this task's own parameters and reused for every run, with only its target
 * value rewritten before each run.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;

namespace Calnorex.Game.Tasks.Tutorials
{
	public class CreateMultipleTutorialFocusTask : AbstractSubTask
	{
		private const string OUTPUT = "output";
		private const string TARGET = "target";

		public CreateMultipleTutorialFocusTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			IEnumerable infos = (IEnumerable) GetParameterValue<object>("list");
			string taskName = TryGetParameterValue("taskName", "createTutorialFocus");
			List<object> save = new List<object>();
			TaskParameterList param = CreaParametersList();
			TaskConfiguredManager manager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			foreach (object item in infos) {
				param.GetParameter(TARGET).Value = item;
				TaskStatus status = manager.Execute(taskName, param, string.Empty);
				// Outputs are added in list order, so outputList[i] belongs to the i-th list
				// element; a run that leaves output unset still adds an entry.
				save.Add(status.Parameters.GetParameterValue<object>(OUTPUT));
			}
			SetParameterValue("outputList", save);
			yield return null;
		}

		/// <summary>
		/// Copies every parameter of this task into a fresh list and adds output and target when
		/// missing, so the loop can always set target and read output.
		/// </summary>
		private TaskParameterList CreaParametersList() {
			TaskParameterList list = new TaskParameterList();
			TaskParameter param;
			foreach (ITaskParameter item in Parameters.Values) {
				param = new TaskParameter(item.Name, item.Value);
				list.AddParameter(param);
			}
			if (!list.HasParameter(OUTPUT)) {
				list.AddParameter(new TaskParameter(OUTPUT, null));
			}
			if (!list.HasParameter(TARGET)) {
				list.AddParameter(new TaskParameter(TARGET, null));
			}
			// Always save the result in an output parameter
			list.AddParameter(new TaskParameter("saveResult", true));
			return list;
		}
	}
}
