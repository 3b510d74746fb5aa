using System.Collections.Generic;

namespace Calnorex.Commons.Services.Switches
{

	/// <summary>
	/// Boolean feature switches keyed by name.
	/// </summary>
	public interface ISwitchService
	{

		bool IsEnabled (string name);
		
		void SaveSwitches (Dictionary<string, bool> switches);
		
		/// <summary>Gets the state of the switch by reading database first and network if it isn't there.</summary>
		/// <returns>The state of the switch.</returns>
		/// <param name="name">the switch name.</param>
		SwitchState GetState (string name);

		/// <summary>Sets the state of a switch in database.</summary>
		/// <param name="name">the switch name.</param>
		/// <param name="value">the switch value.</param>
		void Set (string name, bool value);

		/// <summary>
		/// Unlike Set(name, false), this removes the stored value altogether.
		/// </summary>
		void UnSet (string name);
		
		IEnumerable<string> GetAll ();
	}

	/// <summary>
	/// The values mix where a switch was found (LOCAL, DAO, NOTFOUND) with its effect (DISABLED,
	/// UNLOCK, LOCK).
	/// </summary>
	public enum SwitchDefined {
		LOCAL,
		DAO,
		NOTFOUND,
		DISABLED,
		UNLOCK,
		LOCK
	}
}
