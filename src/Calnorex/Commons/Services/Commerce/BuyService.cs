/*
 * Finds an object's buy method through its IBuyable capability, then checks, performs or inspects
 * a purchase through the lock and trade services. The shorter overloads fill in the default method
 * name, a quantity of 1 and a new BasicOperationContext, and all of them end in the four-argument
 * form, so separate calls that rely on the defaults share no context. CanBuy answers false when
 * the method is missing, while Buy and the cost and reward readers throw, because they go through
 * GetBuyMethod instead of FindBuyMethod. Buy does not call CanBuy; it validates the lock and then
 * processes the cost before the reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;

namespace Calnorex.Commons.Services.Commerce
{
	/// <summary>
	/// Buys what is buyable by one of its buy methods ("default" unless named): the method's lock
	/// must be open and its cost paid; then its reward is given. The quantity multiplies both.
	/// </summary>
	public class BuyService : IBuyService
	{
		/// <summary>
		/// Every cost and reward check, payment and reward goes through this service.
		/// </summary>
		protected ITradeService TradeService { get; set; }

		/// <summary>
		/// Checks and validates the buy methods' locks.
		/// </summary>
		protected ILockService LockService { get; set; }

		public bool CanBuy (ICapable obj)
		{
			return CanBuy (obj, BuyMethod.DefaultName, 1, new BasicOperationContext ());
		}

		public bool CanBuy (ICapable obj, int quantity)
		{
			return CanBuy (obj, BuyMethod.DefaultName, quantity, new BasicOperationContext ());
		}

		public bool CanBuy (ICapable obj, string buyMethodName)
		{
			return CanBuy (obj, buyMethodName, 1, new BasicOperationContext ());
		}

		public bool CanBuy (ICapable obj, string buyMethodName, IOperationContext context)
		{
			return CanBuy (obj, buyMethodName, 1, context);
		}

		public bool CanBuy (ICapable obj, string buyMethodName, int quantity)
		{
			return CanBuy (obj, buyMethodName, quantity, new BasicOperationContext ());
		}

		/// <summary>
		/// False for what has no such buy method.
		/// </summary>
		public bool CanBuy (ICapable obj, string buyMethodName, int quantity, IOperationContext context)
		{
			BuyMethod method = FindBuyMethod (obj, buyMethodName);
			// The lock is checked first, and the cost is looked at only once the lock is open.
			if (method == null || !LockService.CheckLock (method.Lock, context)) {
				return false;
			}
			// A method with no cost is always affordable. Otherwise every status returned for the
			// given quantity must be met, and All gives true when there are no statuses at all.
			return method.Cost == null || TradeService.GetCostsStatus (method.Cost, context, quantity).All (status => status.IsMet);
		}

		public void Buy (ICapable obj)
		{
			Buy (obj, BuyMethod.DefaultName, 1, new BasicOperationContext ());
		}

		public void Buy (ICapable obj, int quantity)
		{
			Buy (obj, BuyMethod.DefaultName, quantity, new BasicOperationContext ());
		}

		public void Buy (ICapable obj, string buyMethodName)
		{
			Buy (obj, buyMethodName, 1, new BasicOperationContext ());
		}

		public void Buy (ICapable obj, string buyMethodName, IOperationContext context)
		{
			Buy (obj, buyMethodName, 1, context);
		}

		public void Buy (ICapable obj, string buyMethodName, int quantity)
		{
			Buy (obj, buyMethodName, quantity, new BasicOperationContext ());
		}

		public void Buy (ICapable obj, string buyMethodName, int quantity, IOperationContext context)
		{
			BuyMethod method = GetBuyMethod (obj, buyMethodName);
			// Gets the object and method as well as the context, and runs before any cost or
			// reward is processed.
			LockService.ValidateLock (method.Lock, obj, method, context);
			if (method.Cost != null) {
				// Cost before reward, each passed the same quantity.
				TradeService.ProcessCost (method.Cost, context, quantity);
			}
			if (method.Reward != null) {
				TradeService.ProcessReward (method.Reward, context, quantity);
			}
		}

		public T GetCost<T> (ICapable obj) where T : ITradeValue
		{
			// The first value of type T, or default(T), which is null for a class, when there is
			// none.
			return GetCosts<T> (obj).FirstOrDefault ();
		}

		public T GetCost<T> (ICapable obj, string buyMethodName) where T : ITradeValue
		{
			return GetCosts<T> (obj, buyMethodName).FirstOrDefault ();
		}

		public T GetCost<T> (ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue
		{
			return GetCosts<T> (obj, buyMethodName, context).FirstOrDefault ();
		}

		public IEnumerable<T> GetCosts<T> (ICapable obj) where T : ITradeValue
		{
			return GetCosts<T> (obj, BuyMethod.DefaultName, new BasicOperationContext ());
		}

		public IEnumerable<T> GetCosts<T> (ICapable obj, string buyMethodName) where T : ITradeValue
		{
			return GetCosts<T> (obj, buyMethodName, new BasicOperationContext ());
		}

		public IEnumerable<T> GetCosts<T> (ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue
		{
			ITradeValue cost = GetBuyMethod (obj, buyMethodName).Cost;
			// The cost's values as resolved in the context, narrowed by
			// TradeService.GetTradeValues; a method with no cost gives an empty array, never null.
			return cost != null ? TradeService.GetTradeValues<T> (TradeService.GetCostValues (cost, context)) : new T[0];
		}

		public T GetReward<T> (ICapable obj) where T : ITradeValue
		{
			return GetRewards<T> (obj).FirstOrDefault ();
		}

		public T GetReward<T> (ICapable obj, string buyMethodName) where T : ITradeValue
		{
			return GetRewards<T> (obj, buyMethodName).FirstOrDefault ();
		}

		public T GetReward<T> (ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue
		{
			return GetRewards<T> (obj, buyMethodName, context).FirstOrDefault ();
		}

		public IEnumerable<T> GetRewards<T> (ICapable obj) where T : ITradeValue
		{
			return GetRewards<T> (obj, BuyMethod.DefaultName, new BasicOperationContext ());
		}

		public IEnumerable<T> GetRewards<T> (ICapable obj, string buyMethodName) where T : ITradeValue
		{
			return GetRewards<T> (obj, buyMethodName, new BasicOperationContext ());
		}

		public IEnumerable<T> GetRewards<T> (ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue
		{
			ITradeValue reward = GetBuyMethod (obj, buyMethodName).Reward;
			// Same as for costs: no reward gives an empty array.
			return reward != null ? TradeService.GetTradeValues<T> (TradeService.GetRewardValues (reward, context)) : new T[0];
		}

		private static BuyMethod FindBuyMethod (ICapable obj, string buyMethodName)
		{
			// An object without the IBuyable capability has no buy methods, so this gives null
			// rather than throwing.
			IBuyable buyable = obj.GetCapability<IBuyable> ();
			return buyable != null ? buyable.GetBuyMethod (buyMethodName) : null;
		}

		/// <summary>
		/// Throws for what has no such buy method.
		/// </summary>
		private static BuyMethod GetBuyMethod (ICapable obj, string buyMethodName)
		{
			BuyMethod method = FindBuyMethod (obj, buyMethodName);
			if (method == null) {
				// With the default name, the message reads like "<obj> has no buy method default".
				throw new InvalidOperationException (string.Format ("{0} has no buy method {1}", obj, buyMethodName));
			}
			return method;
		}
	}
}
