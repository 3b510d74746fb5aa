using System.Collections.Generic;
using System.Reflection;
using log4net;
using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Tracking
{
	/// <summary>
	/// Hands each tracked event to the adapters: every action defined for the event's source runs
	/// on every adapter, as a coroutine. The adapters start with the first event.
	/// </summary>
	public class TrackingService : ITrackingService
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private bool started;

		public List<ITrackingAdapter> Adapters { get; set; }

		public List<ActionDefinition> Actions { get; set; }

		public ICoroutineRunner CoroutineRunner { get; set; }

		public TrackingService()
		{
			Adapters = new List<ITrackingAdapter>();
			Actions = new List<ActionDefinition>();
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
			foreach (ActionDefinition action in Actions)
			{
				if (action.Source == source)
				{
					foreach (ITrackingAdapter adapter in Adapters)
					{
						CoroutineRunner.Execute(adapter.Execute(action, values), e => log.Error("Tracking of " + source + " failed", e));
					}
				}
			}
		}
	}
}
