namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A subtask parameter that stands for the task parameter named by Reference, so the subtask
	/// reads and writes the task's own value.
	/// </summary>
	public class SubTaskParameterRefDefinition : AbstractTaskParameterDefinition
	{
		public SubTaskParameterRefDefinition (string name, string reference) : base (name)
		{
			Reference = reference;
		}

		public string Reference {
			get;
			private set;
		}
	}
}
