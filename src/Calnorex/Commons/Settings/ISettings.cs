using System.Collections;

namespace Calnorex.Commons.Settings
{
	/// <summary>
	/// One kind of settings, stored in the SettingsModel under its class.
	/// </summary>
	public interface ISettings
	{
		/// <summary>
		/// Restores what the settings keep in the preferences, as a coroutine; null when they
		/// keep nothing there, as most settings do.
		/// </summary>
		IEnumerator ReadFromPrefs
		{
			get { return null; }
		}
	}
}
