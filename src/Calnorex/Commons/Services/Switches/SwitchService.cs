using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Calnorex.Commons.Daos.Switches;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Services.Switches
{
	/// <summary>
	/// Switches set in the database (sent by the server, or set while playing) win over the ones
	/// that the profile turns on (ProfileSettings.Switches); a switch found in neither is off.
	/// </summary>
	public class SwitchService : ISwitchService
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Optional: without it only the profile's switches are known and Set changes nothing.
		/// </summary>
		public ISwitchDao SwitchDao { get; set; }

		public bool IsEnabled(string name)
		{
			return GetState(name).Enabled;
		}

		public SwitchState GetState(string name)
		{
			bool? stored = SwitchDao == null ? null : SwitchDao.Get(name);
			if (stored.HasValue)
			{
				return new SwitchState(name, stored.Value, SwitchDefined.DAO);
			}
			if (ProfileSwitches.Contains(name))
			{
				return new SwitchState(name, true, SwitchDefined.LOCAL);
			}
			return new SwitchState(name, false, SwitchDefined.NOTFOUND);
		}

		public void SaveSwitches(Dictionary<string, bool> switches)
		{
			foreach (var pair in switches)
			{
				Set(pair.Key, pair.Value);
			}
		}

		public void Set(string name, bool value)
		{
			if (SwitchDao == null)
			{
				log.WarnFormat("No switch dao: switch {0} stays as the profile sets it", name);
				return;
			}
			SwitchDao.Delete(name);
			SwitchDao.Insert(name, value);
		}

		public void UnSet(string name)
		{
			if (SwitchDao != null)
			{
				SwitchDao.Delete(name);
			}
		}

		/// <summary>
		/// The switches that the profile turns on.
		/// </summary>
		public IEnumerable<string> GetAll()
		{
			return ProfileSwitches;
		}

		private static ICollection<string> ProfileSwitches
		{
			get { return ProfileSettings.Switches ?? new string[0]; }
		}
	}
}
