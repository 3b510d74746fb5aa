using System;
using Calnorex.Commons.Models.Locks;

namespace Calnorex.Commons.Services.Locks
{
	/// <summary>
	/// What the lock service throws when a lock that an action needs open is shut.
	/// </summary>
	public class LockedException : Exception
	{
		public LockedException (Lock lockObject, object obj, object action)
			: base (string.Format ("{0} is locked for {1} on {2}", lockObject, action, obj))
		{
			Lock = lockObject;
		}

		public Lock Lock { get; private set; }
	}
}
