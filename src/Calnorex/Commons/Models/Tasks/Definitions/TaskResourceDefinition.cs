using System.Collections.Generic;

namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// The resource a task locks while it runs: Name is a format string whose {0}, {1}, … are
	/// filled from the properties, each a path read from a task parameter.
	/// </summary>
	public class TaskResourceDefinition
	{
		public TaskResourceDefinition (string name, List<AbstractTaskParameterDefinition> properties)
		{
			Name = name;
			Properties = properties;
		}

		public string Name {
			get;
			private set;
		}

		public List<AbstractTaskParameterDefinition> Properties {
			get;
			private set;
		}
	}
}
