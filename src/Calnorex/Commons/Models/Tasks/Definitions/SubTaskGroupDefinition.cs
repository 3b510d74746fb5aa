using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A group class (consecutive or concurrent) with its children in script order. With a
	/// conditional parameter, the group runs only while that task parameter is true (false when
	/// negated).
	/// </summary>
	public class SubTaskGroupDefinition : AbstractSubTaskDefinition
	{
		public SubTaskGroupDefinition (Type type, List<AbstractSubTaskDefinition> subTasks) : base (type)
		{
			SubTasks = subTasks;
		}

		public List<AbstractSubTaskDefinition> SubTasks {
			get;
			private set;
		}

		public string ConditionalParamName {
			get;
			set;
		}

		public bool ConditionalNegated {
			get;
			set;
		}
	}
}
