using System.Collections.Generic;

namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A task's declared parameters, in declaration order. Adding a name that is already there
	/// replaces its definition in place.
	/// </summary>
	public class TaskParameterListDefinition
	{
		private readonly List<TaskParameterDefinition> parameters = new List<TaskParameterDefinition> ();

		public void AddParameter (TaskParameterDefinition parameter)
		{
			int index = parameters.FindIndex (p => p.Name == parameter.Name);
			if (index >= 0) {
				parameters [index] = parameter;
			} else {
				parameters.Add (parameter);
			}
		}

		public bool HasParameter (string name)
		{
			return parameters.Exists (p => p.Name == name);
		}

		public IEnumerable<TaskParameterDefinition> GetValues ()
		{
			return parameters;
		}
	}
}
