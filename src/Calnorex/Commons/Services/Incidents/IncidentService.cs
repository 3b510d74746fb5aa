using System;
using System.Reflection;
using log4net;
using Calnorex.Commons.Daos.Incidents;
using Calnorex.Commons.Models.Incidents;

namespace Calnorex.Commons.Services.Incidents
{
	/// <summary>
	/// Saves incidents in the incident DAO and the log, each when its strategy allows it given the
	/// last time one of its code was saved.
	/// </summary>
	public class IncidentService : IIncidentService
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public IIncidentDao IncidentDao { get; set; }

		public void Save(string code, string info)
		{
			Save(code, info, IncidentStrategies.Always);
		}

		public void Save(string code, string info, IncidentStrategy strategy)
		{
			Save(code, () => info, strategy);
		}

		/// <summary>
		/// The info is only built when the incident is saved.
		/// </summary>
		public void Save(string code, Func<string> getInfo, IncidentStrategy strategy)
		{
			if (!strategy(IncidentDao.GetLastTime(code)))
			{
				return;
			}
			string info = getInfo();
			log.InfoFormat("Incident {0}: {1}", code, info);
			IncidentDao.Save(code, info);
		}
	}
}
