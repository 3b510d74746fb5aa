using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings
{
	/// <summary>
	/// Every settings read at start, by class. The settings loading task makes a new Instance
	/// each time it runs.
	/// </summary>
	public class SettingsModel : ISettingsModel
	{
		public static SettingsModel Instance { get; set; }

		private readonly Dictionary<Type, ISettings> settings = new Dictionary<Type, ISettings>();

		/// <summary>
		/// Settings of a class that is already there replace the old ones.
		/// </summary>
		public void AddSettings(ISettings settings)
		{
			AddSettings(settings.GetType(), settings);
		}

		/// <summary>
		/// Stores the settings under another class than their own, e.g. a subclass under its base.
		/// </summary>
		public void AddSettings(Type type, ISettings settings)
		{
			this.settings[type] = settings;
		}

		/// <summary>
		/// The settings stored under T or, failing that, the first ones that are a T; null
		/// (default) when there are none.
		/// </summary>
		public T GetSettings<T>() where T : ISettings
		{
			ISettings found;
			if (settings.TryGetValue(typeof(T), out found))
			{
				return (T)found;
			}
			foreach (ISettings value in settings.Values)
			{
				if (value is T)
				{
					return (T)value;
				}
			}
			return default(T);
		}
	}
}
