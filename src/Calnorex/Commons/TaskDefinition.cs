using Calnorex.Commons.Models.Tasks;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Commons
{
	/// <summary>
	/// A configured task: its declared parameters, its root subtask (usually a group) and the
	/// resource it locks. A task that overrides another takes that task's subtask and resource,
	/// and the parameters it does not declare itself.
	/// </summary>
	public class TaskDefinition
	{
		public TaskDefinition (string name, TaskScope scope, int cacheInstances, TaskParameterListDefinition taskParameterListDefinition,
		                       AbstractSubTaskDefinition subTaskDefinition, TaskResourceDefinition taskResourceDefinition)
		{
			Name = name;
			Scope = scope;
			CacheInstances = cacheInstances;
			// A task written without a params block still has a list, so overrides can add to it.
			TaskParameterListDefinition = taskParameterListDefinition ?? new TaskParameterListDefinition ();
			SubTaskDefinition = subTaskDefinition;
			TaskResourceDefinition = taskResourceDefinition;
		}

		public string Name {
			get;
			private set;
		}

		public TaskScope Scope {
			get;
			private set;
		}

		public int CacheInstances {
			get;
			private set;
		}

		public TaskParameterListDefinition TaskParameterListDefinition {
			get;
			private set;
		}

		public AbstractSubTaskDefinition SubTaskDefinition {
			get;
			set;
		}

		public TaskResourceDefinition TaskResourceDefinition {
			get;
			set;
		}

		public string OverriddenTask {
			get;
			set;
		}
	}
}
