/*
 * Lock checks and unlocks. The CheckLock methods answer with a bool, while ValidateLock returns
 * nothing. Both come in forms with and without an IOperationContext. Early unlocks are listed and
 * tested by int lock id. A lock can be unlocked directly or bought with a named buy method.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks
{
	public interface ILockService
	{
		bool CheckCondition (IUnlockCondition condition, IOperationContext context);

		bool CheckLock (Lock lockObject);

		bool CheckLock (Lock lockObject, IOperationContext context);

		void ValidateLock (Lock lockObject, object obj, object action);

		void ValidateLock (Lock lockObject, object obj, object action, IOperationContext context);

		ICollection<int> GetEarlyUnlocks ();

		bool HasEarlyUnlock (int lockId);

		void BuyUnlock (int lockId, string buyMethod, IOperationContext context);

		void Unlock (int lockId);
	}
}
