using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Locks;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Locks.Checkers;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Locks;
using log4net;

namespace Calnorex.Commons.Services.Locks
{
	/// <summary>
	/// A lock is open when it was opened early (bought, or given as a reward) or when every one
	/// of its conditions is met; no lock at all is open. Each kind of condition is checked by
	/// the checker given for it (Checkers); nested conditions are checked here. A condition that
	/// no checker knows is not met.
	/// </summary>
	public class LockService : ILockService
	{
		private static readonly ILog log = LogManager.GetLogger (typeof(LockService));

		private Dictionary<Type, IUnlockConditionChecker> checkersByType;

		protected IEarlyUnlockDao EarlyUnlockDao { get; set; }

		protected ITradeService TradeService { get; set; }

		/// <summary>
		/// The checkers (UnlockConditionChecker of each kind of condition).
		/// </summary>
		public IList<IUnlockConditionChecker> Checkers { get; set; }

		public bool CheckCondition (IUnlockCondition condition, IOperationContext context)
		{
			NestedUnlockCondition nested = condition as NestedUnlockCondition;
			if (nested != null) {
				bool any = nested.OperatorId == NestedUnlockCondition.Or;
				foreach (IUnlockCondition inner in nested.Conditions) {
					if (CheckCondition (inner, context) == any) {
						return any;
					}
				}
				return !any;
			}
			IUnlockConditionChecker checker = GetChecker (condition.GetType ());
			if (checker == null) {
				log.ErrorFormat ("No checker for the unlock condition {0}", condition.GetType ().Name);
				return false;
			}
			return checker.CheckCondition (condition, context);
		}

		public bool CheckLock (Lock lockObject)
		{
			return CheckLock (lockObject, new BasicOperationContext ());
		}

		public bool CheckLock (Lock lockObject, IOperationContext context)
		{
			if (lockObject == null || HasEarlyUnlock (lockObject.Id)) {
				return true;
			}
			foreach (IUnlockCondition condition in lockObject.GetUnlockConditions ()) {
				if (!CheckCondition (condition, context)) {
					return false;
				}
			}
			return true;
		}

		public void ValidateLock (Lock lockObject, object obj, object action)
		{
			ValidateLock (lockObject, obj, action, new BasicOperationContext ());
		}

		/// <summary>
		/// Throws a LockedException when the lock is shut.
		/// </summary>
		public void ValidateLock (Lock lockObject, object obj, object action, IOperationContext context)
		{
			if (!CheckLock (lockObject, context)) {
				throw new LockedException (lockObject, obj, action);
			}
		}

		public ICollection<int> GetEarlyUnlocks ()
		{
			return EarlyUnlockDao.GetAll ();
		}

		public bool HasEarlyUnlock (int lockId)
		{
			return lockId != -1 && EarlyUnlockDao.GetAll ().Contains (lockId);
		}

		/// <summary>
		/// Pays what the lock's buyable asks by that buy method, and opens the lock.
		/// </summary>
		public void BuyUnlock (int lockId, string buyMethod, IOperationContext context)
		{
			Lock lockObject = SettingsModel.Instance.GetSettings<LockSettings> ().GetLock (lockId);
			IBuyable buyable = lockObject != null ? lockObject.GetCapability<IBuyable> () : null;
			if (buyable == null || !buyable.HasBuyMethod (buyMethod)) {
				throw new InvalidOperationException (string.Format ("Lock {0} cannot be bought by {1}", lockId, buyMethod));
			}
			BuyMethod method = buyable.GetBuyMethod (buyMethod);
			ValidateLock (method.Lock, lockObject, buyMethod, context);
			if (method.Cost != null) {
				TradeService.ProcessCost (method.Cost, context);
			}
			Unlock (lockId);
		}

		public void Unlock (int lockId)
		{
			EarlyUnlockDao.Insert (lockId);
		}

		private IUnlockConditionChecker GetChecker (Type conditionType)
		{
			if (checkersByType == null) {
				checkersByType = new Dictionary<Type, IUnlockConditionChecker> ();
				foreach (IUnlockConditionChecker checker in Checkers ?? new IUnlockConditionChecker[0]) {
					IConditionTypeAware aware = checker as IConditionTypeAware;
					if (aware != null) {
						checkersByType[aware.ConditionType] = checker;
					}
				}
			}
			for (Type type = conditionType; type != null; type = type.BaseType) {
				IUnlockConditionChecker checker;
				if (checkersByType.TryGetValue (type, out checker)) {
					return checker;
				}
			}
			return null;
		}
	}
}
