using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Base of every scripted step. Its parameters are the fixed values of the script and
	/// references to the parameters of the task that owns it, so what one step sets, the next reads.
	/// A step that returns true from AtOnce runs through its yields in the frame it starts.
	/// </summary>
	public abstract class AbstractSubTask : ISubTask
	{
		private readonly Dictionary<string, ITaskParameter> parameters;

		/// <summary>
		/// Steps built in code pass null: they have no parameters, and HasParameters is false.
		/// </summary>
		public AbstractSubTask (Dictionary<string, ITaskParameter> parameters)
		{
			this.parameters = parameters;
		}

		public virtual TaskContainer Owner { get; set; }

		public abstract IEnumerator Update ();

		public virtual bool AtOnce ()
		{
			return false;
		}

		public virtual void Pause ()
		{
		}

		public virtual void Resume ()
		{
		}

		public virtual void Cancel ()
		{
		}

		public virtual void Skip ()
		{
		}

		#region Parameters
		protected Dictionary<string, ITaskParameter> Parameters {
			get { return parameters; }
		}

		protected bool HasParameters {
			get { return parameters != null; }
		}

		/// <summary>
		/// True when the parameter is given and holds a value other than null.
		/// </summary>
		protected bool HasParameterValue (string name)
		{
			return HasParameters && parameters.ContainsKey (name) && parameters [name].Value != null;
		}

		/// <summary>
		/// Throws KeyNotFoundException when the step was not given the parameter.
		/// </summary>
		protected object GetParameterValue (string name)
		{
			return GetParameter (name).Value;
		}

		protected T GetParameterValue<T> (string name)
		{
			return (T)GetParameterValue (name);
		}

		/// <summary>
		/// A parameter that is missing or holds null gives the default value.
		/// </summary>
		protected T TryGetParameterValue<T> (string name, T defaultValue)
		{
			return HasParameterValue (name) ? (T)parameters [name].Value : defaultValue;
		}

		protected T TryGetParameterValue<T> (string name)
		{
			return TryGetParameterValue (name, default(T));
		}

		/// <summary>
		/// Throws KeyNotFoundException when the step was not given the parameter.
		/// </summary>
		protected void SetParameterValue<T> (string name, T value)
		{
			GetParameter (name).Value = value;
		}

		/// <summary>
		/// Sets the value only when the step was given the parameter.
		/// </summary>
		protected void TrySetParameterValue<T> (string name, T value)
		{
			if (HasParameters && parameters.ContainsKey (name)) {
				parameters [name].Value = value;
			}
		}

		private ITaskParameter GetParameter (string name)
		{
			if (!HasParameters || !parameters.ContainsKey (name)) {
				throw new KeyNotFoundException (string.Format ("{0} has no parameter [{1}] in task [{2}]", GetType ().Name, name, Owner));
			}
			return parameters [name];
		}
		#endregion
	}
}
