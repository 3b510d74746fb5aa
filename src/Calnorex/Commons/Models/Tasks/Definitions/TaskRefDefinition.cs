namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A named use of a configured task (Reference) with the parameter values to run it with.
	/// </summary>
	public class TaskRefDefinition
	{
		public TaskRefDefinition (string reference, string name, TaskParameterListDefinition taskParameterListDefinition)
		{
			Reference = reference;
			Name = name;
			TaskParameterListDefinition = taskParameterListDefinition;
		}

		public string Reference {
			get;
			private set;
		}

		public string Name {
			get;
			private set;
		}

		public TaskParameterListDefinition TaskParameterListDefinition {
			get;
			private set;
		}
	}
}
