using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using log4net;
using Calnorex.Commons.Models.Actions.Definitions;

namespace Calnorex.Commons.Services.Tracking
{
	/// <summary>
	/// Base of the adapters that hand tracking actions on to an analytics service. An action's
	/// templates take "{Key}" from the event's values; a template that is one key alone stands for
	/// that value itself, whatever its type.
	/// </summary>
	public abstract class TrackingAdapter : ITrackingAdapter
	{
		private static readonly Regex Key = new Regex(@"\{(\w+)\}");

		protected readonly ILog log;

		protected TrackingAdapter()
		{
			log = LogManager.GetLogger(GetType());
		}

		public virtual void Start()
		{
		}

		public abstract IEnumerator Execute(ActionDefinition action, IDictionary<string, object> values);

		protected string Map(string template, IDictionary<string, object> values)
		{
			object value = Resolve(template, values);
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The template's value as a T; default(T) when it is empty or no T.
		/// </summary>
		protected T Map<T>(string template, IDictionary<string, object> values)
		{
			return To(Resolve(template, values), default(T));
		}

		protected T ExtractData<T>(ActionDefinition action, string key, IDictionary<string, object> values)
		{
			return ExtractData(action, key, values, default(T));
		}

		/// <summary>
		/// The value of the action's data entry of that key; defaultValue when the action has no
		/// such entry or its value is empty or no T.
		/// </summary>
		protected T ExtractData<T>(ActionDefinition action, string key, IDictionary<string, object> values, T defaultValue)
		{
			string template;
			if (action.Data == null || !action.Data.TryGetValue(key, out template))
			{
				return defaultValue;
			}
			return To(Resolve(template, values), defaultValue);
		}

		private static object Resolve(string template, IDictionary<string, object> values)
		{
			if (template == null)
			{
				return null;
			}
			Match whole = Key.Match(template);
			if (whole.Success && whole.Length == template.Length)
			{
				return Lookup(whole.Groups[1].Value, values);
			}
			return Key.Replace(template, match => Convert.ToString(Lookup(match.Groups[1].Value, values), CultureInfo.InvariantCulture));
		}

		private static object Lookup(string key, IDictionary<string, object> values)
		{
			object value;
			return values != null && values.TryGetValue(key, out value) ? value : null;
		}

		private static T To<T>(object value, T defaultValue)
		{
			if (value is T)
			{
				return (T)value;
			}
			if (value == null || value as string == string.Empty || !(value is IConvertible))
			{
				return defaultValue;
			}
			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				if (e is FormatException || e is InvalidCastException || e is OverflowException)
				{
					return defaultValue;
				}
				throw;
			}
		}
	}
}
