using System;

namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// One step of a task script: the class that runs it, a subtask or a group of them.
	/// </summary>
	public abstract class AbstractSubTaskDefinition
	{
		protected AbstractSubTaskDefinition (Type type)
		{
			Type = type;
		}

		public Type Type {
			get;
			private set;
		}
	}
}
