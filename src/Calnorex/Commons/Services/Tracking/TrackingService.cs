using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using log4net;
using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Events;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Tracking
{
	/// <summary>
	/// Hands tracked events to the adapters. An event of the event settings whose source is the
	/// tracked one and whose rules its values meet has its actions run on every adapter, as
	/// coroutines; an action with a sample below 1 runs for that share of the players. The
	/// adapters start with the first event.
	/// </summary>
	public class TrackingService : ITrackingService
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Where this player falls in the samples, from 0 to 1.
		/// </summary>
		private readonly float sample = UnityEngine.Random.value;

		private bool started;

		public List<ITrackingAdapter> Adapters { get; set; }

		public ICoroutineRunner CoroutineRunner { get; set; }

		public TrackingService()
		{
			Adapters = new List<ITrackingAdapter>();
		}

		public void Track(string source, IDictionary<string, object> values)
		{
			if (!started)
			{
				started = true;
				foreach (ITrackingAdapter adapter in Adapters)
				{
					adapter.Start();
				}
			}
			EventSettings settings = SettingsModel.Instance == null ? null : SettingsModel.Instance.GetSettings<EventSettings>();
			if (settings == null)
			{
				return;
			}
			foreach (EventDefinition definition in settings.GetEvents())
			{
				if (definition.Source == source && Matches(definition, values))
				{
					foreach (ActionDefinition action in definition.Actions)
					{
						if (sample < action.Sample)
						{
							Execute(source, action, values);
						}
					}
				}
			}
		}

		private void Execute(string source, ActionDefinition action, IDictionary<string, object> values)
		{
			foreach (ITrackingAdapter adapter in Adapters)
			{
				CoroutineRunner.Execute(adapter.Execute(action, values), e => log.Error("Tracking of " + source + " failed", e));
			}
		}

		/// <summary>
		/// Each rule compares the value of its key: "eq" and "ne" with any of its values, the
		/// others as numbers with the first.
		/// </summary>
		private static bool Matches(EventDefinition definition, IDictionary<string, object> values)
		{
			foreach (EventRuleDefinition rule in definition.Rules)
			{
				object value;
				string text = values != null && values.TryGetValue(rule.Key, out value) && value != null
					? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
				bool listed = text != null && rule.Values.Contains(text);
				bool met;
				switch (rule.Operator)
				{
					case "eq":
						met = listed;
						break;
					case "ne":
						met = !listed;
						break;
					default:
						met = Compare(text, rule.Values.Count > 0 ? rule.Values[0] : null, rule.Operator);
						break;
				}
				if (!met)
				{
					return false;
				}
			}
			return true;
		}

		private static bool Compare(string value, string limit, string operatorName)
		{
			double a, b;
			if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
				|| !double.TryParse(limit, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
			{
				return false;
			}
			switch (operatorName)
			{
				case "lt": return a < b;
				case "le": return a <= b;
				case "gt": return a > b;
				case "ge": return a >= b;
				default:
					log.WarnFormat("Unknown operator {0} in the event settings", operatorName);
					return false;
			}
		}
	}
}
