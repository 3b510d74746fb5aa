/*
 * A named task value with a default it can be reset to. It is built either from a name and value,
 * or from a TaskParameterDefinition. With a definition, Setup copies in its Value and Name, and
 * that value also becomes the default.
 */
using System;
using Calnorex.Commons.Models.Tasks.Definitions;


namespace Calnorex.Commons.Tasks.Parameter
{
	public class TaskParameter : IResetable, ITaskParameter
	{
		TaskParameterDefinition definition;
		object defaultValue;

		public TaskParameter (string name, object value)
		{
			this.Name = name;
			this.Value = value;
			defaultValue = value;
		}

		public TaskParameter (TaskParameterDefinition definition)
		{
			this.definition = definition;
			Setup ();
		}

		public object Value {
			get;
			set;
		}

		public void Reset ()
		{
			// Only the reference is restored, so an object that was changed in place stays
			// changed.
			Value = defaultValue;
		}

		public string Name {
			get;
			private set;
		}

		public bool Required {
			get;
			private set;
		}

		public Object Default {
			get {
				return defaultValue;
			}
		}

		void Setup ()
		{
			// With a null definition, Name, Value and the default all stay null.
			if (definition != null) {
				Value = definition.Value;
				Name = definition.Name;
				defaultValue = definition.Value;
			}
		}

		public TaskParameterDefinition Definition {
			get {
				return definition;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[TaskParameter: Value={0}, Name={1}, Required={2}, Default={3}]", Value == null ? "null" : Value, Name, Required, Default == null ? "null" : Default);
		}
	}
}
