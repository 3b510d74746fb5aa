/*
 * Collection of TaskParameter objects keyed by name, with typed lookups and a Reset that returns
 * every parameter to its default.
 */
using System;
using System.Collections.Generic;

using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Commons.Tasks.Parameter
{
	public class TaskParameterList : IResetable
	{
		Dictionary<String, TaskParameter> parameters;

		public TaskParameterList (Dictionary<string, TaskParameter> parameters)
		{
			// The given dictionary is kept as is, not copied, so later changes to it show up here.
			this.parameters = parameters;
		}

		public TaskParameterList ()
		{
			parameters = new Dictionary<string, TaskParameter> ();
		}
		
		internal Dictionary<String, TaskParameter> Parameters {
			get {
				return parameters;
			}
		}

		public void AddParameter (TaskParameter parameter)
		{
			// Dictionary.Add throws on a duplicate name.
			parameters.Add (parameter.Name, parameter);
		}

		public TaskParameter GetParameter (string name)
		{
			// Throws KeyNotFoundException when the name is absent.
			return parameters [name];
		}

		public bool HasParameter (string name)
		{
			return parameters.ContainsKey (name);
		}

		public T GetParameterValue<T> (string name)
		{
			if (parameters.ContainsKey (name)) {
				ITaskParameter value = parameters [name];
				// The value is cast directly: a wrong type throws, and so does a null value cast
				// to a value type. An absent name gives default(T), for example 0 for int.
				return (T)value.Value;
			}
			return default(T);
		}
		
		public T TryGetParameterValue<T> (string name, T defaultValue)
		{
			if (parameters.ContainsKey (name)) {
				ITaskParameter value = parameters [name];
				// The supplied default is used only when the name is absent. A present parameter
				// holding null returns null.
				return (T)value.Value;
			}
			return defaultValue;
		}

		public void Reset ()
		{
			foreach (TaskParameter parameter in parameters.Values) {
				parameter.Reset ();
			}
		}

		public override string ToString ()
		{
			return string.Format ("[TaskParameterList: {0}]", parameters.ToString<string, TaskParameter> ());
		}
	}
}
