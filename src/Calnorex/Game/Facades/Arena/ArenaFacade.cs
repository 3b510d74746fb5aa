using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Facades.Stats;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Grids;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Facades.Stats;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Models.Reports;
using Calnorex.Game.Models.Tournaments.Definitions;
using Calnorex.Game.Popups;
using Calnorex.Game.Services.Arena;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Settings.Arena;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Facades.Arena {

  /// <summary>
  /// Arena entry point for the UI: access and unlock checks, opponent lookup and change, entry
  /// costs, the reward wheel, battle start and finish with tracking, and the locked-feature popup.
  /// </summary>
  public class ArenaFacade : BaseFacade {

    public const string TutorialName = "ArenaReady";

    #region Services

    private IGameCommandService CommandService {
      get;
      set;
    }

    private IArenaService ArenaService {
      get;
      set;
    }

    private ITradeService TradeService {
      get;
      set;
    }

    private ITrackingService TrackingService {
      get;
      set;
    }

    #endregion

    #region Facades

    private GameCommandFacade CommandFacade {
      get;
      set;
    }

    private CombatFacade CombatFacade {
      get;
      set;
    }

    private GameItemFacade ItemFacade {
      get;
      set;
    }

    private HeroFacade HeroFacade {
      get;
      set;
    }

    private UnitFacade UnitFacade {
      get;
      set;
    }

    private GameStockFacade StockFacade {
      get;
      set;
    }

    private GameUserStatsFacade UserStatsFacade {
      get;
      set;
    }

    #endregion

    #region Managers

    private GamePopupManager PopupManager {
      get;
      set;
    }

    private GameApplicationManager ApplicationManager {
      get;
      set;
    }

    private SwitchService SwitchService {
      get;
      set;
    }

    private GameGridFacade GameGridFacade {
      get;
      set;
    }

    private MapFacade MapFacade {
      get;
      set;
    }
    #endregion

    /// <summary>
    /// Checks whether the arena is enabled or not
    /// </summary>
    /// <returns>True if enabled, otherwise false</returns>
    public bool IsEnabled() {
      return SwitchService.IsEnabled("game.multiplayerEnabled");
    }

    /// <summary>
    /// Indicates whether the arena is unlocked or not
    /// </summary>
    /// <returns>True if unlocked, otherwise false</returns>
    public bool IsUnlocked() {
      // The ignore switch overrides everything, including the multiplayer switch itself; otherwise
      // the arena is open only when it is enabled, the coliseum is ready and the hero is awake.
      return SwitchService.IsEnabled("game.ignoreMultiplayerLocks") || (IsEnabled() && ArenaService.IsColiseumReady() && HeroFacade.IsHeroAwake());
    }

    /// <summary>
    /// Gets the user's battle points
    /// </summary>
    /// <returns>Battle points</returns>
    public int GetBattlePoints() {
      return UserStatsFacade.GetValue(StatUnit.BattlePoints);
    }

    /// <summary>
    /// Gets the number of battles won
    /// </summary>
    /// <returns>Won battles</returns>
    public int GetWonBattles() {
      return UserStatsFacade.GetValue(StatUnit.WonBattles);
    }

    /// <summary>
    /// Gets the number of battles lost
    /// </summary>
    /// <returns>Lost battles</returns>
    public int GetLostBattles() {
      return UserStatsFacade.GetValue(StatUnit.LostBattles);
    }

    /// <summary>
    /// Gets the user's category based on his battle points
    /// </summary>
    public CategoryDefinition GetCurrentCategory() {
      return GetCategoryByPoints(GetBattlePoints());
    }

    /// <summary>
    /// Get the arena category info for a given battle points
    /// </summary>
    /// <param name="points">Battle points of the exposed army</param>
    /// <returns>Category info</returns>
    public CategoryDefinition GetCategoryByPoints(int points) {

      // Get categories
      ArenaSettings arenaSettings = SettingsModel.Instance.GetSettings<ArenaSettings>();
      // The point-to-category mapping lives in ArenaSettings, so changing category thresholds is a
      // settings change, not a code change.
      return arenaSettings.GetCategoryByPoints(points);
    }

    /// <summary>
    /// Gets the defense army
    /// </summary>
    /// <returns>UserArmy of defense</returns>
    public UserArmy GetDefense() {
      return ArenaService.GetDefense();
    }

#region Defense army
    /// <summary>
    /// Sets the defsne army
    /// </summary>
    /// <param name="army">Army to be the defense</param>
    /// <returns>IDataService's operation result</returns>
    public OperationResult SetDefense(UserArmy army) {

      // Set new defense
      OperationResult result = CommandService.SetArenaDefense(army);

      // Tracking is sent only on success; a failed defense change is not tracked and the caller
      // must inspect the returned result.
      if (result.Success) {
        TrackingService.Track("multiplayer", new Dictionary<string, object>() {
          {"Action", "defense"},
          {"Success", result.Success},
          {"UserPower", UnitFacade.GetArmyPower(army)}
        });
      }

      return result;
    }
#endregion

    #region Combat wheel

    /// <summary>
    /// Gets the opponent's combat wheel info
    /// </summary>
    /// <param name="opponent">Opponent to get the combat wheel info from</param>
    /// <returns>Combat wheel info instance</returns>
    public WheelOfFortune GetWheelOfFortune(ArenaPlayer opponent) {

      // Load opponent wheel information
      if (opponent.WheelSlotsIds != null) {

        // Iterate over wheel slot ids and load chances and rewards from settings
        int chancesRequired = 0;
        // Stays -1 unless a kept slot matches WinnerSlotId; -1 means no wheel is returned.
        int selectedIndex = -1;

        WheelSettings wheelSettings = SettingsModel.Instance.GetSettings<WheelSettings>();
        // First pass: sum the fixed chances of configured slots so a default slot can take the
        // remainder of 100.
        foreach (int itemId in opponent.WheelSlotsIds) {

          // Sum chances for non default slot ids
          if (wheelSettings.ExistsSlotDefinition(itemId)) {
            chancesRequired += wheelSettings.GetSlotDefinition(itemId).Chances;
          }
        }

        // Create the wheel slots
        List<WheelSlot> slots = new List<WheelSlot>(opponent.WheelSlotsIds.Count);
        foreach (int itemId in opponent.WheelSlotsIds) {

          // Get chance for the given event
          int chances;

          // From the configuration
          if (wheelSettings.ExistsSlotDefinition(itemId)) {
            chances = wheelSettings.GetSlotDefinition(itemId).Chances;
          }

          // Get chance from defaults
          else if (wheelSettings.ExistsDefaultDefinition(itemId)) {
            // A default slot gets whatever is left of 100, floored at 0. Example: configured
            // chances 30 and 45 leave 25. Setting the total to 100 makes any later default slot
            // get 0, so only the first default slot takes the remainder.
            chances = Math.Max(100 - chancesRequired, 0);
            chancesRequired = 100;
          }

          // Warn about unknown event slots (we must set the default)
          else {
            log.WarnFormat("Unknown id {0} for slot in wheel of fortune", itemId);
            // An unknown id is dropped, so the slot list can be shorter than WheelSlotsIds; if it
            // was the winner, no wheel is returned.
            continue;
          }

          // Set reward & add
          ItemInfo rewardInfo = ItemFacade.GetRewardItemInfo(wheelSettings.GetReward(itemId));
          slots.Add(new WheelSlot(chances, rewardInfo));

          // Set winner slot
          if (itemId == opponent.WinnerSlotId) {
            // Uses the index in the filtered list, not in WheelSlotsIds, so it stays valid after
            // skipped ids.
            selectedIndex = slots.Count - 1;
          }
        }

        // Finish with slots options
        if (selectedIndex >= 0) {
          return new WheelOfFortune(slots, selectedIndex);
        }
      }

      // No wheel
      return null;
    }

    #endregion

    /// <summary>
    /// Gets the number of protection amulets available to the user
    /// </summary>
    /// <returns>Amulets count</returns>
    public int GetProtectionAmuletsCount() {
      return StockFacade.GetQuantity(5106);
    }

    /// <summary>
    /// Returns null when the item is not defined or cannot be bought, or when the item returns no
    /// method for that name.
    /// </summary>
    private IBuyMethod GetBuyMethod(int code, string buyMethodName = "default") {

      var itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
      if (itemSettings.ExistsItemDefinition(code)) {
        var itemDef = itemSettings.GetItemDefinition(code);

        if (itemDef.HasCapability<IBuyable>()) {
          var buyable = itemDef.GetCapability<IBuyable>();
          return buyable.GetBuyMethod(buyMethodName);
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the cost of buying a protection amulet
    /// </summary>
    /// <returns>Amulets' cost</returns>
    public ItemInfo GetProtectionAmuletCost() {

      // Retrieve the buy method, both from its id and method name
      IBuyMethod buyMethod = GetBuyMethod(5106); 

      if (buyMethod != null) {

        // Iterate over costs and return the first one (there should only be one)
        var costInfos = ItemFacade.GetCostsItemInfos(buyMethod.Cost);
        // Only the first non-null cost is used; any further costs are ignored.
        foreach (var item in costInfos) {
          if (item != null) {
            return item;
          }
        }
      }

      log.Warn("Protection amulet has no buy cost info");
      return null;
    }

    /// <summary>
    /// Tries to buy a protection amulet
    /// </summary>
    /// <param name="callback">Function to be called with the result of the operation</param>
    public void TryBuyProtectionAmulet(Action<bool> callback) {
      CommandFacade.TryBuyAndStockItem(5106, 1, callback: callback);
    }

    /// <summary>
    /// Gets an opponent random or by the given user id
    /// </summary>
    /// <param name="userId">The user id to search for the opponent</param>
    /// <returns>AsyncResult of the ArenaPlayer</returns>
    public AsyncResult<ArenaPlayer> GetOpponent(long? userId = null) {

      // Ask server for an opponent
      AsyncResult<ArenaPlayer> asyncResult = new AsyncResult<ArenaPlayer>();
      // The result is filled later by the callback; callers must wait on the AsyncResult, not read
      // it right away.
      CommandService.GetArenaOpponent(userId, (operationResult) => GetOpponentCallback(operationResult, asyncResult));
      return asyncResult;
    }

    /// <summary>
    /// Handles the answer from the server after getting the opponent
    /// </summary>
    /// <param name="operationResult">Operation result to handle</param>
    /// <param name="asyncResult">Async result to fill</param>
    private void GetOpponentCallback(OperationResult operationResult, AsyncResult<ArenaPlayer> asyncResult) {

      // Get the player from the result
      if (operationResult.Success) {
        ArenaPlayer opponent = operationResult.Get<ArenaPlayer>("opponent");
        // A successful reply with no opponent is tracked with Error false, which tells an empty
        // search apart from a failed request. The null is still passed on as the data.
        if (opponent == null) {
          TrackingService.Track("multiplayer", new Dictionary<string, object>() {
            {"Action", "opponentsNotFound"},
            {"Error", false}
          });
        }

        asyncResult.FillData(opponent);
      }

      // Nothing found
      else {
        TrackingService.Track("multiplayer", new Dictionary<string, object>() {
          {"Action", "opponentsNotFound"},
          {"Error", true}
        });

        asyncResult.SetError(operationResult.ErrorCode, operationResult.ErrorMessage);
      }
    }

    /// <summary>
    /// Gets the single item info cost for changing opponent
    /// </summary>
    /// <returns>Changing opponent item cost</returns>
    public ItemInfo GetChangeOpponentCost() {

      // Get the item cost quantity from the tournament settings
      TournamentDefinition tournament = ArenaService.GetCurrentTournament();

      // Returns null when the tournament defines no change cost.
      return ItemFacade.GetCostsItemInfos(tournament.ChangeOpponentCost).FirstOrDefault();
    }

    /// <summary>
    /// Checks if the user can change the opponent
    /// </summary>
    /// <param name="flags">Operation flags to apply</param>
    /// <returns>ICanDoItResult indicating the blocking requirement</returns>
    public ICanDoItResult CanChangeOpponent(params OperationFlag[] flags) {

      // Create operation context
      IOperationContext context = new BasicOperationContext(flags);

      // Find missing requirements in the context stock and stats
      TournamentDefinition tournament = ArenaService.GetCurrentTournament();
      return CommandFacade.FindRequirements(tournament.ChangeOpponentCost, context);
    }

    public void TryChangeOpponent(Action<bool> callback) {
      // The public overload always starts with no flags; PayBribe is added only on the retry path
      // below.
      TryChangeOpponent(new OperationFlag[0], callback);
    }

    /// <summary>
    /// TRies to change the arena opponent and execute the given callback method when
    /// done
    /// </summary>
    /// <param name="flags">Operation flags to apply</param>
    /// <param name="callback">Method to call with the operation result</param>
    private void TryChangeOpponent(OperationFlag[] flags, Action<bool> callback) {

      // Check requirements
      ICanDoItResult canDoItResult = CanChangeOpponent(flags);
      if (!canDoItResult.Success) {

        // If the command can be postponed
        ChangeOpponentPostponementCommandDelegate postponementDelegate = new ChangeOpponentPostponementCommandDelegate(
          this.TryChangeOpponent,
          new OperationFlag[] {OperationFlag.PayBribe},
          callback
        );

        // For stock or stats shortfalls, the callback is not called here; it goes with the
        // postponement delegate and runs only if the user goes through with the retry.
        if (canDoItResult is InsufficientStockResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        else if (canDoItResult is InsufficientStatsResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        else if (canDoItResult is InsufficientStockAndStatsResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        // Alert callback
        else if (callback != null) {
          // Only shortfalls of other kinds report failure at once.
          callback(false);
        }
      }

      else {
        // Ask for changing opponent
        OperationResult operationResult = CommandService.ChangeArenaOpponent(flags);
        if (operationResult.Success) {
          TrackingService.Track("multiplayer", new Dictionary<string, object>() {
            {"Action", "changeOpponent"},
            {"Success", operationResult.Success},
            {"UserCategory", this.GetCurrentCategory().Name},
          });
        }

        if (callback != null) {
          callback(operationResult.Success);
        }
      }
    }

    /// <summary>
    /// Gets the single item info cost for setting up arena
    /// </summary>
    /// <returns>Set up item cost</returns>
    public ItemInfo GetCombatCost() {

      // Get the item cost quantity from the tournament settings
      TournamentDefinition tournament = ArenaService.GetCurrentTournament();

      // Returns null when the tournament defines no attack cost.
      return ItemFacade.GetCostsItemInfos(tournament.AttackCost).FirstOrDefault();
    }

    /// <summary>
    /// Checks if the user can set up the arena and what is hold him from doing it
    /// </summary>
    /// <param name="opponent">Opponent to fight</param>
    /// <returns>ICanDoItResult indicating the blocking requirement</returns>
    public ICanDoItResult CanSetUpArena(ArenaPlayer opponent, params OperationFlag[] flags) {

      // User must have some troops
      Bag<int> availableUserUnits = CombatFacade.GetAvailableUnits();
      // Having no units is checked before any costs, so a player with no troops gets
      // InsufficientUnitsResult even if they could not pay either.
      if (availableUserUnits.TotalCount == 0) {
        return new InsufficientUnitsResult();
      }

      // Create operation context
      IOperationContext context = new BasicOperationContext(flags);

      // Find missing requirements in the context stock and stats for set up
      TournamentDefinition tournament = ArenaService.GetCurrentTournament();
      return CommandFacade.FindRequirements(tournament.AttackCost, context);
    }

    /// <summary>
    /// Tries to rematch the opponent from the defense report and execute the given callback method when
    /// done
    /// </summary>
    /// <param name="report">Defense report to get the opponent from</param>
    /// <param name="callback">Method to call with the operation result</param>
    public void TryRematchArena(DefenseReport report, Action<bool> callback) {

      // After the attempt finishes, we decide wether to erase the report or not
      Action<bool> newCallback = (success) => {
        if (success) {
          // The defense notice is cleared only after a successful rematch. A failure to clear it
          // is only logged and does not change the success passed to the callback.
          OperationResult result = CommandService.ReadNotice(report.NoticeId, true);
          if (!result.Success) {
            log.ErrorFormat("Defense report deletion failed with error: {0} - {1}", result.ErrorCode, result.ErrorMessage);
          }
        }

        // The callback is called without a null check, so this method requires a non-null
        // callback.
        callback(success);
      };

      // Then we attempt to fight again. If we succeed, we delete the report
      TrySetUpArena(report.Opponent, new OperationFlag[] { OperationFlag.Rematch }, newCallback);
    }

    /// <summary>
    /// Tries to setup the arena with the given player and execute the
    /// given callback method when done
    /// </summary>
    /// <param name="opponent">Opponent to fight</param>
    /// <param name="callback">Method to call with the operation result</param>
    public void TrySetUpArena(ArenaPlayer opponent, Action<bool> callback) {
      TrySetUpArena(opponent, new OperationFlag[0], callback);
    }

    /// <summary>
    /// Tries to setup the arena with the given player and execute the
    /// given callback method when done
    /// </summary>
    /// <param name="opponent">Opponent to fight</param>
    /// <param name="flags">Operation flags to apply</param>
    /// <param name="callback">Method to call with the operation result</param>
    private void TrySetUpArena(ArenaPlayer opponent, OperationFlag[] flags, Action<bool> callback) {

      // Check requirements
      ICanDoItResult canDoItResult = CanSetUpArena(opponent, flags);
      if (!canDoItResult.Success) {

        // If the command can be postponed
        OperationFlag[] newFlags = flags.Concat(new OperationFlag[] { OperationFlag.PayBribe }).ToArray(); 
        SetUpArenaPostponementCommandDelegate postponementDelegate = new SetUpArenaPostponementCommandDelegate(
          this.TrySetUpArena,
          opponent,
          newFlags,
          callback
        );

        if (canDoItResult is InsufficientStockResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        else if (canDoItResult is InsufficientStatsResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        else if (canDoItResult is InsufficientStockAndStatsResult) {
          CommandFacade.NotifyMissingRequirements(canDoItResult, postponementDelegate);
        }

        else {
          // Highlight troops
          if (canDoItResult is InsufficientUnitsResult) {
            // Having no troops also prompts the combat tutorial to point the player to troops, and
            // the callback then gets false.
            TutorialCombatReporter tutorialCombat = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
            tutorialCombat.NotEnoughTroopsForArena();
          }

          // Alert callback
          if (callback != null) {
            callback(false);
          }
        }
      }

      else {
        // Setup arena
        OperationResult operationResult = CommandService.SetUpArena(opponent, flags);
        if (operationResult.Success) {
          TrackingService.Track("multiplayer", new Dictionary<string, object>() {
            {"Action", "setup"},
            {"Success", operationResult.Success},
            {"Costs", CommandFacade.SummarizeUserStatTradeValues(operationResult.Costs)},
            {"Rewards", CommandFacade.SummarizeUserStatTradeValues(operationResult.Rewards)},
            {"UserCategory", this.GetCurrentCategory().Name},
            {"EnemyCategory", this.GetCategoryByPoints(opponent.BattlePoints).Name},
          });
        }

        if (callback != null) {
          callback(operationResult.Success);
        }
      }
    }

    /// <summary>
    /// Starts an arena attack
    /// </summary>
    /// <param name="opponent">Opponent to fight</param>
    /// <param name="army">Army to use for the attack</param>
    public void StartArena(ArenaPlayer opponent, UserArmy army) {

      // Start with operation result
      OperationResult operationResult = CommandService.StartArena(opponent, army);

      if (operationResult.Success) {
        TrackingService.Track("multiplayer", new Dictionary<string, object>() {
          {"Action", "start"},
          {"Success", operationResult.Success}
        });
      } else {
        ErrorFormPopup popup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
        // A failed start cannot be recovered in place; the popup only offers to reload the
        // application.
        popup.Setup(operationResult.ErrorCode, operationResult.ErrorMessage, this.ApplicationManager.ReloadApplication);
        PopupManager.Show(popup, PopupShowOption.OnTop);
      }
    }

    /// <summary>
    /// Finishes an arena attack
    /// </summary>
    /// <param name="opponent">Opponent player</param>
    /// <param name="result">Fight result</param>
    public OperationResult FinishArena(ArenaPlayer opponent, UserArmy userArmy, CombatResult result, bool useProtectionAmulet,
      Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents) {

      // Start with operation result
      OperationResult operationResult = CommandService.FinishArena(opponent, result, useProtectionAmulet, usedSpells,
        userSurvivorUnitsIds, enemySurvivorUnitsIds, heroVictimsUnitsIds, combatEvents);

      if (operationResult.Success) {
        TrackingService.Track("multiplayer", new Dictionary<string, object>() {
          {"Action", "finish"},
          {"Success", operationResult.Success},
          {"Result", result != CombatResult.WON ? "lose" : "won"},
          {"EnemyPower", UnitFacade.GetArmyPower(opponent.Army)},
          {"UserPower", userArmy == null ? 0 : UnitFacade.GetArmyPower(userArmy)}
        });
      }

      // Error popup
      else {
        ErrorFormPopup popup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
        // The result is still returned after the popup, so callers can react as well.
        popup.Setup(operationResult.ErrorCode, operationResult.ErrorMessage, this.ApplicationManager.ReloadApplication);
        PopupManager.Show(popup, PopupShowOption.OnTop);
      }

      return operationResult;
    }

    /// <summary>
    /// Shows the categories popup for the arena
    /// from which the user can choose certain actions
    /// </summary>
    /// <returns>Reference to the instantiated popup</returns>
    public Popup Enter() {

      // If it's unlocked then show the categories
      if (IsUnlocked()) {
        ArenaLauncherPopup popup = PopupManager.Create<ArenaLauncherPopup>("ArenaLauncherPopup");
        PopupManager.Show(popup);

        return popup;
      }

      // Show the locked popup otherwise
      else {
        LockedFeaturesPopup lockedPopup = PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
        // The lock popup shows how many territories are owned against the number the arena
        // tutorial lock requires.
        lockedPopup.Features = "Arena";

        int currentTerritories = MapFacade.GetOwnedTerritoriesCount();
        lockedPopup.SetReplaceValue("Total", GetUnlockRequiredTerritories());
        lockedPopup.SetReplaceValue("Current", currentTerritories);

        PopupManager.Show(lockedPopup);
        return lockedPopup;
      }
    }

    /// <summary>
    /// Retrieves the number of territories required to unlock this feature
    /// </summary>
    public int GetUnlockRequiredTerritories() {
      return GetRequiredTerritoriesFromLock(GetTutorialLock());
    }

    /// <summary>
    /// Extracts the number of territories required to unlock a certain
    /// item
    /// </summary>
    private int GetRequiredTerritoriesFromLock(Lock lockObject) {
      if (lockObject != null) {
        var functionConditions = lockObject.GetUnlockConditions<FunctionUnlockCondition>();
        foreach (var cond in functionConditions) {
          // Matched by prefix, and the first matching condition wins; with no match or no lock, 0
          // is returned.
          if (cond.Function.Var.StartsWith("GC:CONQUERED_TERRITORIES")) {
            return cond.Quantity;
          }
        }
      }
      return 0;
    }

    /// <summary>
    /// Retrieves the lock of the tutorial that unlocks the feature
    /// </summary>
    private Lock GetTutorialLock() {
      TutorialSettings tutorialSettings = SettingsModel.Instance.GetSettings<TutorialSettings>();
      var tutorial = tutorialSettings.GetTutorialDefinition(ArenaFacade.TutorialName);
      // Assumes the tutorial named by TutorialName is defined in the settings.
      return tutorial.Lock;
    }

    public bool AlertEnabled {
      get {
        return false;
      }
    }
  }
}
