/*
 * Runs the summon ball feature and asks the backend for a new selection of balls once the current
 * one has expired. It also reports the selection, its costs, its lock state and its territory
 * requirements, and runs the purchase flow. Initialize registers handlers that call
 * SelectSummonBalls once when the tutorial counter first rises, or when the holder item enters the
 * PendingSelection state. SelectSummonBalls sends the backend command on the next frame and checks
 * the pending state again there. Purchases pass the command facade's check, retry with a bribe
 * when stock or stats are missing, then buy and consume the ball and report the rewarded codes.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Tutorials.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.SummonBalls;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Services.Tracking;

namespace Calnorex.Game.Facades.SummonBalls
{
	public class SummonBallFacade : BaseFacade
	{
        /// <summary>
        /// A positive value of this counter marks the ShowSummonBallTown tutorial step as done. Its
        /// increase events are also registered under this key.
        /// </summary>
        public const int TutorialCounter = 32;
        public const string TutorialName = "ShowSummonBallTown";

        #region Services
        private ISummonBallService SummonBallService { get; set; }
        private IGameCommandService CommandService { get; set; }
        private ILockService LockService { get; set; }
        private ITradeService TradeService { get; set; }

        private ITrackingService TrackingService { get; set; }
		private ICoroutineRunner CoroutineRunner { get; set; }
        #endregion

        #region Facades/Services/Utils
        private GameCommandFacade CommandFacade { get; set; }
        private TutorialFacade TutorialFacade { get; set; }
        private CounterFacade CounterFacade { get; set; }
        private Game.Facades.Items.GameItemFacade ItemFacade { get; set; }
        private BasicEventManager BasicEventManager { get; set; }
        #endregion

        #region Public methods
        public void Initialize()
        {
            // Clears this facade's earlier handlers, so calling Initialize again does not register
            // them twice.
            BasicEventManager.RemoveHandlers(this);

            //if the feature is enabled
            if (IsEnabled())
            {
                //if tutorial step was reached
                if (IsTutorialDone())
                {
                    //if the summon balls are pending selection
                    if (SummonBallService.IsPendingSelection())
                    {
                        // The tutorial is already done, so a pending selection is requested at
                        // once instead of waiting for an event.
                        CommandService.SelectSummonBalls();
                    }
                }
                else
                {
                    //wait for the 'ShowSummonBallTown' tutorial step
                    BasicEventManager.AddHandler<IncreaseCounterEventArgs>
                        (OnTutorialDone, TutorialCounter);
            }

                //always wait for selection changes due to timespan expiration
                BasicEventManager.AddHandler<ChangeStateEventArgs>
                    (OnExpiration, SummonBallService.GetHolderItem().Id);
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Fires on state changes of the holder item. Only a switch to PendingSelection, which
        /// marks an expired time-span, triggers a new selection.
        /// </summary>
        private void OnExpiration(object sender, ChangeStateEventArgs args)
        {
            //if the new state is 'PendingSelection' meaning the time-span has expired
            if (args.NewState.Name == "PendingSelection")
            {
                //query backend
                SelectSummonBalls();
            }
        }

        /// <summary>
        /// Runs once: after the first counter increase it requests a selection and unregisters
        /// itself, so later increases do nothing.
        /// </summary>
        private void OnTutorialDone(object sender, IncreaseCounterEventArgs args)
        {
            //query backend
            SelectSummonBalls();

            //stop waiting for the 'ShowSummonBallTown' tutorial step
            BasicEventManager.RemoveHandler<IncreaseCounterEventArgs>
                (OnTutorialDone, TutorialCounter);
        }
        #endregion

        #region Public query methods
        public bool IsEnabled()
        {
            return SummonBallService.IsEnabled();
        }

        public bool IsTutorialDone()
        {
            // Any value above zero counts as done.
            return CounterFacade.GetValue(TutorialCounter) > 0;
        }

        public bool IsUnlocked()
        {
            // The feature also counts as unlocked while the current tutorial's name begins with
            // ShowSummonBall, so it opens during those steps before the counter is set.
            return IsTutorialDone()
                || TutorialFacade.GetCurrentTutorialName().StartsWith("ShowSummonBall");
        }

        public bool IsSummonBallUnlocked(int code)
        {
            IBuyMethod buyMethod = GetBuyMethod(code);
            // A ball without the buy method counts as locked; otherwise the buy method's lock
            // decides.
            return buyMethod != null && LockService.CheckLock(buyMethod.Lock);
        }

        /// <summary>
        /// returns the required number of occupied territories to unlock the
        /// 'ShowSummonBallTown' tutorial step 
        /// </summary>
        public int GetUnlockRequiredTerritories()
        {
            // Reads the territory count from the ShowSummonBallTown tutorial lock. It returns 0
            // when that lock has no territory condition.
            return GetRequiredTerritoriesFromLock(GetTutorialLock());
        }

        /// <summary>
        /// returns the required number of occupied territories to unlock 
        /// a summon ball
        /// </summary>
        public int GetSummonBallRequiredTerritories(int code)
        {
            IBuyMethod buyMethod = GetBuyMethod(code);
            // Returns 0 both for balls without the buy method and for locks with no territory
            // condition.
            return buyMethod == null ? 0
                : GetRequiredTerritoriesFromLock(buyMethod.Lock);
        }

        /// <summary>
        /// search the given lock object for the 'GC:CONQUERED_TERRITORIES'
        /// variable and returns its quantity
        /// </summary>
        private int GetRequiredTerritoriesFromLock(Lock lockObject)
        {
            if (lockObject != null)
            {
                var conditions = lockObject.GetUnlockConditions<FunctionUnlockCondition>();
                foreach (var condition in conditions)
                {
                    // Matches the variable by prefix, and the quantity of the first matching
                    // condition wins.
                    if (condition.Function.Var.StartsWith("GC:CONQUERED_TERRITORIES"))
                    {
                        return condition.Quantity;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// returns the lock object for the 'ShowSummonBallTown' tutorial step 
        /// </summary>
        private Lock GetTutorialLock()
        {
            TutorialSettings tutorialSettings
                = SettingsModel.Instance.GetSettings<TutorialSettings>();
            TutorialDefinition definition
                = tutorialSettings.GetTutorialDefinition(TutorialName);
            return definition.Lock;
        }

        /// <summary>
        /// searches a lock object for a 'GC:CONQUERED_TERRITORIES'
        /// unlock condition
        /// </summary>
        private FunctionUnlockCondition GetTerritoriesCondition(Lock lockObject)
        {
            // Runs the same search as GetRequiredTerritoriesFromLock, but returns the condition
            // itself. It returns null when the lock is null or has no such condition.
            if (lockObject != null)
            {
                var conditions = lockObject.GetUnlockConditions<FunctionUnlockCondition>();
                foreach (var condition in conditions)
                {
                    if (condition.Function.Var.StartsWith("GC:CONQUERED_TERRITORIES"))
                    {
                        return condition;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Public action methods
        /// <summary>
        /// Backend query that expires the selection's time-span and changes
        /// its state to 'Selected'
        /// </summary>
        private void SelectSummonBalls()
        {
            //next frame
            Action action = () =>
            {
                //if the summon balls are still expired
                if (SummonBallService.IsPendingSelection())
                {
                    //query on next frame
                    CommandService.SelectSummonBalls();
                }
            };
            // The action checks IsPendingSelection again on the next frame. If the state is no
            // longer pending by then, no command is sent.
            CoroutineRunner.ExecuteNextFrame(action);
        }
        #endregion

        #region Public query methods
        /// <summary>
        /// Returns the remaining time of the current selection.
        /// </summary>
        public TimeSpan? GetRemainingTime()
        {
            return SummonBallService.GetRemainingTime();
        }

        /// <summary>
        /// Returns the codes of the current selected summon balls.
        /// </summary>
        public IEnumerable<int> GetSummonBalls()
        {
            return SummonBallService.GetSummonBalls();
        }

        public IEnumerable<SummonBallInfo> GetSummonBallsInfo()
        {
            // A lazy iterator: each enumeration asks the service for the current codes again and
            // builds new info objects.
            foreach(int code in GetSummonBalls())
            {
                yield return GetSummonBallInfo(code);
            }
        }

        public SummonBallInfo GetSummonBallInfo(int code)
        {
            // Gathers rarity, default cost, view name, lock state and required territories. The
            // locked flag and the territory count both use the default buy method.
            RarityCategory category = ItemFacade.GetRarityCategory(code);
            ItemInfo itemInfo = GetSummonBallCost(code);

            ViewDefinition viewDefinition = ItemFacade.GetViewDefinition(code);
            string name = viewDefinition.Name;
            bool locked = !IsSummonBallUnlocked(code);
            int requiredTerritories = GetSummonBallRequiredTerritories(code);
            return new SummonBallInfo(code, name, category, itemInfo, locked, requiredTerritories);
        }
        #endregion

        #region Buy and stock tools
        private IBuyMethod GetBuyMethod(int code, string buyMethodName = "default")
        {
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            // Returns null when the item does not exist, has no IBuyable capability or lacks the
            // named buy method.
            if (itemSettings.ExistsItemDefinition(code))
            {
                ItemDefinition spell = itemSettings.GetItemDefinition(code);
                if (spell.HasCapability<IBuyable>())
                {
                    IBuyable buyable = spell.GetCapability<IBuyable>();
                    if (buyable.HasBuyMethod(buyMethodName))
                    {
                        return buyable.GetBuyMethod(buyMethodName);
                    }
                }
            }

            return null;
        }

        public ItemInfo GetSummonBallCost(int code, string buyMethodName = "default")
        {
            IBuyMethod buyMethod = GetBuyMethod(code, buyMethodName);
            if (buyMethod != null)
            {
				// Returns the first non-null cost entry; otherwise it logs a warning and returns
				// null.
				IEnumerable<ItemInfo> costItems = ItemFacade.GetCostsItemInfos(buyMethod.Cost);
				foreach (var costItem in costItems)
				{
					if (costItem != null)
					{
						return costItem;
					}
				}
            }

            log.WarnFormat("Summon ball {0} has no cost info", code);
            return null;
        }

        public ICanDoItResult CanBuySummonBall(int code, params OperationFlag[] flags)
        {
            return CanBuySummonBall(code, "default", flags);
        }
		
		public ICanDoItResult CanBuySummonBall(int code, string buyMethodName, params OperationFlag[] flags)
        {
            return CommandFacade.CanBuyItem(code, 1, buyMethodName, flags);
        }
		
        public void TryBuySummonBall(int code, System.Action<bool, IList<int>> callback)
        {
            // The public overloads start with no flags; only the retry adds PayBribe.
            TryBuySummonBall(code, "default", new OperationFlag[0], callback);
        }
		
		public void TryBuySummonBall(int code, string buyMethodName, System.Action<bool, IList<int>> callback)
		{			
			TryBuySummonBall(code, buyMethodName, new OperationFlag[0], callback);
		}
		
		private void TryBuySummonBall(int code, string buyMethodName, OperationFlag[] flags, System.Action<bool, IList<int>> callback)
		{
			ICanDoItResult risult = CanBuySummonBall(code, buyMethodName, flags);
            if (!risult.Success)
            {
                
                // The retry repeats the attempt with the same buy method and PayBribe as its only
                // flag. It is handed over only for missing stock, stats or both, and in those
                // cases the callback is left to it.
                BuySummonBallPostponementCommandDelegate retryAction
                    = new BuySummonBallPostponementCommandDelegate(TryBuySummonBall,
                        code, buyMethodName, new OperationFlag[] { OperationFlag.PayBribe }, callback);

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
                else if (callback != null)
                {
                        // Any other failure reports false with an empty code list.
                        callback(false, new List<int>());
                }
            }
            else
            {
				// Tracking happens only on success, but the callback runs either way with the
				// backend's success flag.
				OperationResult result = CommandService.BuyAndConsumeItem(code, 1, buyMethodName, flags);
				if (result.Success)
                {
                    ItemDefinition summonBallItem = ItemFacade.GetItemDefinition(code);
                    TrackingService.Track("item", new Dictionary<string, object> {
                        { "Action", "buyAndConsume" },
                        { "Success", true },
                        { "Item", summonBallItem },
                        { "Costs", CommandFacade.SummarizeUserStatTradeValues(result.Costs) },
                        { "Rewards", CommandFacade.SummarizeUserStatTradeValues(result.Rewards) }
                    });
                }
                if (callback != null)
                {
                    List<int> summonBallCodes = new List<int>();
                    // Adds one entry per ball for each stock reward, repeated by its quantity: a
                    // reward of code 7001 with quantity 2 yields [7001, 7001]. Without rewards the
                    // list stays empty.
                    if (result.Rewards != null)
                    {
						IEnumerable<StockTradeValue> tradeValues
							= TradeService.GetTradeValues<StockTradeValue>(result.Rewards);
						foreach (StockTradeValue tradeValue in tradeValues)
						{
							for (int i = 0; i < tradeValue.Quantity; i++)
							{
								summonBallCodes.Add(tradeValue.Code);
							}
						}
                    }
					callback(result.Success, summonBallCodes);
                }
			}
		}
		#endregion
	}
}
