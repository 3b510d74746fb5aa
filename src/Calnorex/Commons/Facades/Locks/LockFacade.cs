using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Services.Locks;

namespace Calnorex.Commons.Facades.Locks
{
	/// <summary>
	/// Whether locks are open, for the views.
	/// </summary>
	public class LockFacade : BaseFacade
	{
		protected ILockService LockService { get; set; }

		/// <summary>
		/// True for no lock.
		/// </summary>
		public bool CheckLock (Lock lockObject)
		{
			return LockService.CheckLock (lockObject);
		}

		public bool HasEarlyUnlock (int lockId)
		{
			return LockService.HasEarlyUnlock (lockId);
		}
	}
}
