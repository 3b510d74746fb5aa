/*
 * Buys spells and reports their price, always through the spell item's "default" buy method and
 * for a quantity of one. A purchase first asks the command facade whether it can go ahead. Missing
 * stock or stats are passed to the command facade with a retry delegate that repeats the attempt
 * with bribe payment enabled. Full storage and other failures report false to the caller. A check
 * that passes buys and stocks the item through the command service and sends a tracking event.
 */
using System;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Services.Tracking;
using System.Collections.Generic;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Services.Commands;

namespace Calnorex.Game.Facades.Spells
{
	public class SpellFacade : BaseFacade
	{
		#region Attributes
		#endregion

		#region Facades/Services/utils
		private IGameCommandService CommandService { get; set; }
		private Game.Facades.Items.GameItemFacade ItemFacade { get; set; }
		private Game.Facades.Commands.GameCommandFacade CommandFacade { get; set; }
		private ITrackingService TrackingService { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Returns the spell's "default" buy method, or null when the item has no IBuyable
		/// capability.
		/// </summary>
		private IBuyMethod GetBuyMethod(int code)
		{
			ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
			ItemDefinition spell = itemSettings.GetItemDefinition(code);
			if (spell.HasCapability<IBuyable>())
			{
				IBuyable buyable = spell.GetCapability<IBuyable>();
				return buyable.GetBuyMethod("default");
			}

			return null;
		}

		/// <summary>
		/// Takes the first non-null cost entry of the default buy method, so a cost made of several
		/// parts reports only its first item. With no buy method or no non-null entry, it logs a
		/// warning and returns null.
		/// </summary>
		public ItemInfo GetSpellBuyCost(int code)
		{
			IBuyMethod buyMethod = GetBuyMethod(code);
			if (buyMethod != null)
			{
                IEnumerable<ItemInfo> costItems = ItemFacade.GetCostsItemInfos(buyMethod.Cost);
                foreach (var costItem in costItems)
                {
                    if (costItem != null)
                    {
                        return costItem;
                    }
                }
			}

            log.WarnFormat("Spell {0} has no buy cost info", code);
			return null;
		}

		public ICanDoItResult CanBuySpell(int code, params OperationFlag[] flags)
		{
			return CommandFacade.CanBuyItem(code, 1, "default", flags);
		}

		/// <summary>
		/// The first attempt already allows Overflow, and the callback receives the final success
		/// flag.
		/// </summary>
		public void TryBuySpell(int code, Action<bool> callback)
		{
			TryBuySpell(code, new OperationFlag[] { OperationFlag.Overflow }, callback);
		}

		private void TryBuySpell(int code, OperationFlag[] flags, Action<bool> callback)
		{

			ICanDoItResult risult = CanBuySpell(code, flags);
            if (!risult.Success)
            {
                // Built for every failure but only handed over for missing stock or stats. The
                // retry adds PayBribe and keeps Overflow, so the repeated call carries both flags.
                BuySpellPostponementCommandDelegate retryAction
                    = new BuySpellPostponementCommandDelegate(TryBuySpell,
                        code, new OperationFlag[] { OperationFlag.PayBribe, OperationFlag.Overflow }, callback);

                // For the three shortfall results the callback is not called here; it travels
                // inside the retry delegate instead.
                if (risult is InsufficientStockResult)
                {
                    CommandFacade.NotifyMissingRequirements(risult, retryAction);
                }
                else if (risult is InsufficientStatsResult)
                {
                    CommandFacade.NotifyMissingRequirements(risult, retryAction);
                }
                else if (risult is InsufficientStockAndStatsResult)
                {
                    CommandFacade.NotifyMissingRequirements(risult, retryAction);
                }
                else if (risult is InsufficientStorageResult)
                {
                    // Full storage only shows the full storage notice and reports false, without
                    // any retry.
                    var insufficientStorageResult = ((InsufficientStorageResult)risult);
                    CommandFacade.NotifyFullStorage(insufficientStorageResult.Storage);
                    if (callback != null)
                    {
                        callback(risult.Success);
                    }
                }
                else if (callback != null)
                {
                    callback(risult.Success);
                }
            }
            else
            {
                // Buys with the same flags that passed the check. Tracking runs only on success,
                // but the callback always gets the backend's success flag.
                OperationResult result = CommandService.BuyAndStockItem(code, 1, "default", flags);
                if (result.Success)
                {
                    ItemDefinition spellItem = ItemFacade.GetItemDefinition(code);
                    TrackingService.Track("item", new Dictionary<string, object> {
                        { "Action", "buyAndStock" },
                        { "Success", true },
                        { "Item", spellItem },
                        { "Costs", CommandFacade.SummarizeUserStatTradeValues(result.Costs) },
                        { "Rewards", CommandFacade.SummarizeUserStatTradeValues(result.Rewards) }
                    });
                }
                if (callback != null)
                {
                    callback(result.Success);
                }
            }
		}
		#endregion
	}
}
