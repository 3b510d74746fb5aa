/*
 * Builds the shop's pack list from item definitions and carries out pack purchases. GetPacks reads
 * each definition's buy method, rewards, cost and lock into a ShopPack. TryBuyPack checks the
 * purchase first, then either buys and consumes the pack, reports failure, or hands off to the
 * requirement alert. That alert calls back into the private overload with the bribe flag set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Shops;
using Calnorex.Commons.Services.Commands;

namespace Calnorex.Game.Facades.Shops
{
	/// <summary>
	/// The shop's packs: the items tagged "ShopPack", each bought by its default buy method and
	/// giving what using it up gives. A pack's lock may ask for a hero level.
	/// </summary>
	public class ShopFacade : BaseFacade
	{
		public const string PackTag = "ShopPack";

		protected GameItemFacade ItemFacade { get; set; }

		protected GameCommandFacade CommandFacade { get; set; }

		protected ICommandService CommandService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected ILockService LockService { get; set; }

		public IList<ShopPack> GetPacks ()
		{
			var packs = new List<ShopPack> ();
			foreach (ItemDefinition definition in ItemFacade.GetItemDefinitionsByTag (PackTag)) {
				IBuyable buyable = definition.GetCapability<IBuyable> ();
				BuyMethod method = buyable != null ? buyable.GetBuyMethod (BuyMethod.DefaultName) : null;
				// A pack with no buyable capability or no default buy method is left out of the
				// list.
				if (method == null) {
					continue;
				}
				IConsumable consumable = definition.GetCapability<IConsumable> ();
				// A fresh context for each pack is shared by the reward lookup and the lock check
				// below.
				var context = new BasicOperationContext ();
				IList<ItemInfo> rewards = consumable != null && consumable.Reward != null
					? ItemFacade.GetRewardsItemInfos (TradeService.GetRewardValues (consumable.Reward, context)).ToList ()
					: new List<ItemInfo> ();
				// The hero level stays null unless the lock has a stats condition that asks for a
				// HeroXp level.
				UserStatsUnlockCondition levelCondition = method.Lock != null ? method.Lock.GetUnlockCondition<UserStatsUnlockCondition> () : null;
				int? heroLevel = levelCondition != null && levelCondition.RequiresLevel (StatUnit.HeroXp) ? levelCondition.GetRequiredLevel (StatUnit.HeroXp) : (int?)null;
				// Only the first cost is shown, and FirstOrDefault gives null when the method has
				// none; the locked value is true when the lock check fails.
				packs.Add (new ShopPack (definition.Code, definition.Name, ItemFacade.GetCostsItemInfos (method.Cost).FirstOrDefault (), rewards,
					!LockService.CheckLock (method.Lock, context), heroLevel, null));
			}
			return packs;
		}

		/// <summary>
		/// Buys the pack and uses it up. When gems are missing the alerts are told, and the
		/// purchase is done once they are got.
		/// </summary>
		public void TryBuyPack (int code, Action<bool> callback)
		{
			TryBuyPack (code, new OperationFlag[0], callback);
		}

		private void TryBuyPack (int code, OperationFlag[] flags, Action<bool> callback)
		{
			// The check runs first, so the buy never starts while stock or stats are missing.
			ICanDoItResult result = CommandFacade.CanBuyItem (code, 1, BuyMethod.DefaultName, flags);
			if (!result.Success) {
				if (result is InsufficientStockResult || result is InsufficientStatsResult) {
					// The callback is not called now; it travels with the delegate, which retries
					// with PayBribe in place of the caller's flags.
					CommandFacade.NotifyMissingRequirements (result, new BuyPostponementCommandDelegate (TryBuyPack, code, new[] { OperationFlag.PayBribe }, callback));
				} else if (callback != null) {
					callback (false);
				}
				return;
			}
			OperationResult operation = CommandService.BuyAndConsumeItem (code, 1, BuyMethod.DefaultName, flags);
			if (callback != null) {
				callback (operation.Success);
			}
		}
	}
}
