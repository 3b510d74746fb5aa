using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A subtask class with the fixed values and task parameter references it is given.
	/// </summary>
	public class SubTaskDefinition : AbstractSubTaskDefinition
	{
		public SubTaskDefinition (Type type, List<AbstractTaskParameterDefinition> parameters) : base (type)
		{
			Parameters = parameters;
		}

		public List<AbstractTaskParameterDefinition> Parameters {
			get;
			private set;
		}
	}
}
