namespace Calnorex.Commons.Models.Tasks.Definitions
{
	/// <summary>
	/// A named value: a task's declared parameter with its default, or a fixed value given to a
	/// subtask in a script.
	/// </summary>
	public class TaskParameterDefinition : AbstractTaskParameterDefinition
	{
		public TaskParameterDefinition (string name, object value) : this (name, value, false)
		{
		}

		public TaskParameterDefinition (string name, object value, bool required) : base (name)
		{
			Value = value;
			Required = required;
		}

		public object Value {
			get;
			private set;
		}

		public bool Required {
			get;
			private set;
		}

		public T GetValue<T> ()
		{
			return (T)Value;
		}

		public override string ToString ()
		{
			return string.Format ("[TaskParameterDefinition: Name={0}, Value={1}, Required={2}]", Name, Value, Required);
		}
	}
}
