/*
 * Runs the player's arena. The coliseum grid item holds the defending army in its depot capability
 * and the current battle in its arena-state capability. SetDefense moves units between the unit
 * pool and that depot, and the unit and hero event handlers re-announce the defense through
 * defenseSetted whenever a change could alter its metadata. An attack must go through SetUpArena,
 * then StartArena, then FinishArena, which settles costs, losses, rewards and battle points and
 * then resets the state. ReceiveAttack records the outcome of being attacked, and every change to
 * the coliseum item is saved through ItemService.UpdateItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Depots;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Events.Arena;
using Calnorex.Game.Events.Heroes;
using Calnorex.Game.Events.Units;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Tournaments;
using Calnorex.Game.Models.Tournaments.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Services.Armies;
using Calnorex.Game.Services.Heroes;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Services.Users;
using Calnorex.Game.Settings.Arena;
using Calnorex.Game.Settings.Tournaments;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Capabilities.Arena;
using Calnorex.Commons.Events.Stats;

namespace Calnorex.Game.Services.Arena
{
	public class ArenaService : IArenaService
	{
		
		/// <summary>
		/// Raised with fresh army metadata whenever the defense is replaced or one of its units may
		/// have changed power or type. The handlers below skip all work when it has no subscribers.
		/// </summary>
		public event EventHandler<SetDefenseEventArgs> defenseSetted;
		/// <summary>
		/// Raised at the end of an attack the player made (FinishArena) or received
		/// (ReceiveAttack).
		/// </summary>
		public event EventHandler<FinishArenaEventArgs> arenaFinished;

        private const string ColiseumTag = "coliseum";
        /// <summary>
        /// Battle states stored on the coliseum's IArenaState. They move from SetUp to Started to
        /// NoBattle, and FinishArena also accepts SetUp when the player quit.
        /// </summary>
        private const string SetUpBattleState = "SU";
        private const string BattleStartedBattleState = "ST";
        private const string NoBattleState = "NB";
        /// <summary>
        /// Stock item code consumed once when FinishArena is asked to use the protection amulet.
        /// </summary>
        private const int ProtectionAmuletCode = 5106;

	    private IGridService GridService { get; set; }
        private IUnitService UnitService { get; set; }
        private IHeroService HeroService { get; set; }
        private IArmyService ArmyService { get; set; }
        private IItemService ItemService { get; set; }
        private IDepotService DepotService { get; set; }
        private ITradeService TradeService { get; set; }
        private IStockService StockService { get; set; }
        private IUserInfoService UserInfoService { get; set; }
        private IUserStatsService UserStatsService { get; set; }

        /// <summary>
        /// Throwing variant for operations that cannot go ahead without a coliseum; read-only
        /// callers use GetColiseumItemIfExists instead.
        /// </summary>
        private Item GetColiseumItem()
        {
            Item coliseumItem = GetColiseumItemIfExists();
            if(coliseumItem != null)
            {
                return coliseumItem;
            }
            else
            {
                throw new Exception("No coliseum item in grid");
            }
        }

        private Item GetColiseumItemIfExists()
        {
            // Returns the first tagged item that has a depot capability, because that depot stores
            // the defense; tagged items without one are ignored.
            IList<Item> coliseumItems = this.GridService.GetItemsByTag(1, ColiseumTag);
            foreach (Item item in coliseumItems)
            {
                if (item.HasCapability<IDepot>())
                {
                    return item;
                }
            }
            return null;
        }

        public bool IsColiseumReady()
        {
            return GetColiseumItemIfExists() != null;  
        }

	    /// <summary>
	    /// Rebuilds the defense from the depot contents, adding one unit per code entry. With no
	    /// coliseum the result is an empty army rather than an error.
	    /// </summary>
	    public UserArmy GetDefense()
	    {
	    	UserArmy defense = new UserArmy();
			Item coliseumItem = GetColiseumItemIfExists();
	    	if(coliseumItem != null)
	    	{
	    		IDepot coliseumDepot = coliseumItem.GetCapability<IDepot>();
				foreach (int unitCode in coliseumDepot.Content)
				{
					defense.AddUnit(unitCode);
				}
	    	}
			return defense;
	    }

        /// <summary>
        /// Replaces the stored defense with army while keeping the unit pool consistent, since
        /// defending units live in the depot and not in UnitService. Each unit in army is taken
        /// from the old defense first and from the pool otherwise, and old defense units left over
        /// go back to the pool. Example: old defense {A:2} and new army A, A, B reuses both A's,
        /// takes one B from the pool and returns nothing. The hero code is never taken from or
        /// returned to the pool.
        /// </summary>
        public void SetDefense(UserArmy army)
        {
            Bag<int> releasedDefenseUnits = new Bag<int>();

            Item coliseumItem = GetColiseumItem();
            IDepot coliseumDepot = coliseumItem.GetCapability<IDepot>();
            // Copied into a dictionary before the loop so the depot can be emptied while
            // iterating.
            Dictionary<int, int> overallDefenseCount = coliseumDepot.Content.ToDictionary();
            foreach (int unitCode in overallDefenseCount.Keys)
            {
                int quantity = overallDefenseCount[unitCode];
                DepotService.RemoveItem(coliseumItem, unitCode, quantity);
                releasedDefenseUnits.Add(unitCode, quantity);
            }

            int heroCode = HeroService.GetHeroCode();
            foreach (UserUnit unit in army.Units)
            {
                DepotService.DepositItem(coliseumItem, unit.Code, 1);
                // Reuses a released unit instead of taking another one from the pool.
                if (releasedDefenseUnits.GetQuantity(unit.Code) > 0)
                {
                    releasedDefenseUnits.Remove(unit.Code, 1);
                }
                else
                {
                    if(unit.Code != heroCode) UnitService.RemoveUnits(unit.Code, 1);
                }
            }

            // Released units that were not reused go back to the pool.
            foreach (int unitCode in releasedDefenseUnits.Keys)
            {
                if(unitCode != heroCode) UnitService.AddUnits(unitCode, releasedDefenseUnits.GetQuantity(unitCode));
            }
            
            {
                // A new defense starts its defense win/loss record from zero.
                UserStats userStats = UserStatsService.GetStats();
                userStats.GetStat<IStat>(StatUnit.WonDefenses).Reset();
                userStats.GetStat<IStat>(StatUnit.LostDefenses).Reset();
                this.UserStatsService.UpdateStats(userStats);
                if (this.defenseSetted != null) this.defenseSetted(this, new SetDefenseEventArgs(ArmyService.GetArmyMetadata(army)));
            }

	    }

        /// <summary>
        /// Re-announces the defense when the link settings list referrers of the leveled code under
        /// the leveler link and any of those referrers is in the defense.
        /// </summary>
        public void OnUnitLevelUp(object sender, IncreaseCounterEventArgs args)
        {
            if (this.defenseSetted != null)
            {
                LinkSettings linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
                IList<int> codes = linkSettings.GetReferrers("leveler", args.Code.ToString());
                if (codes != null && codes.Count > 0)
                {
                    UserArmy army = this.GetDefense();
                    if (codes.Any(code => army.ContainsUnit(code)))
                    {
                        this.defenseSetted(this, new SetDefenseEventArgs(ArmyService.GetArmyMetadata(army)));
                    }
                }
            }
        }

        public void OnUnitEquipped(object sender, EquipUnitEventArgs args)
        {
            if (this.defenseSetted != null)
            {
                UserArmy army = GetDefense();
                if(army.ContainsUnit(args.UnitCode))
                {
                    this.defenseSetted(this, new SetDefenseEventArgs(ArmyService.GetArmyMetadata(army)));
                }
            }
        }

        /// <summary>
        /// Only hero XP level-ups matter here, and only when the hero is part of the defense.
        /// </summary>
        public void OnHeroLevelUp(object sender, LevelUpEventArgs args)
        {
            if (
                this.defenseSetted != null &&
                args.Unit == StatUnit.HeroXp
                )
            {
                UserArmy army = GetDefense();
                if (army.ContainsUnit(HeroService.GetHeroCode()))
                {
                    this.defenseSetted(this, new SetDefenseEventArgs(ArmyService.GetArmyMetadata(army)));
                }
            }
        }

        public void OnHeroEquipped(object sender, EquipHeroEventArgs args)
        {
            if (this.defenseSetted != null)
            {
                UserArmy army = GetDefense();
                if (army.ContainsUnit(HeroService.GetHeroCode()))
                {
                    this.defenseSetted(this, new SetDefenseEventArgs(ArmyService.GetArmyMetadata(army)));
                }
            }
        }

		/// <summary>
		/// Looks up the definition for the tournament id stored in the user's tournament info; the
		/// opponent-change and attack costs come from it.
		/// </summary>
		public TournamentDefinition GetCurrentTournament()
        {
            TournamentsInfo tournamentsInfo = UserInfoService.GetTournamentsInfo();
            TournamentSettings tournamentSettings = SettingsModel.Instance.GetSettings<TournamentSettings>();
            TournamentDefinition tournamentDefinition = tournamentSettings.GetDefinition(tournamentsInfo.TournamentId);
            return tournamentDefinition;
        }

        /// <summary>
        /// Charges the tournament's opponent-change cost once through the operation context and
        /// leaves the arena state untouched.
        /// </summary>
        public void ChangeOpponent(IOperationContext context)
        {
            TournamentDefinition currentTournament = this.GetCurrentTournament();
            TradeService.ProcessCost(currentTournament.ChangeOpponentCost, context, 1);
        }


        /// <summary>
        /// First step of an attack: charges the attack cost, then records the opponent and enters
        /// SetUp with no army yet.
        /// </summary>
        public void SetUpArena(ArenaPlayer opponent, IOperationContext context)
	    {
            TournamentDefinition currentTournament = this.GetCurrentTournament();
            TradeService.ProcessCost(currentTournament.AttackCost, context, 1);
	        Item coliseumItem = this.GetColiseumItem();
	        IArenaState arenaState = coliseumItem.GetCapability<IArenaState>();
	        arenaState.UserArmy = null;
            arenaState.OpponentId = opponent.UserId;
	        arenaState.BattleState = SetUpBattleState;
	        ItemService.UpdateItem(coliseumItem);
	    }

        /// <summary>
        /// Second step, allowed only from SetUp. It stores the attacking army so FinishArena knows
        /// which units fought.
        /// </summary>
        public void StartArena(ArenaPlayer opponent, UserArmy army)
	    {
	        Item coliseumItem = this.GetColiseumItem();
	        IArenaState arenaState = coliseumItem.GetCapability<IArenaState>();
	        if (arenaState.BattleState != SetUpBattleState) throw new Exception("Arena is not set up");
            arenaState.UserArmy = army;
	        arenaState.BattleState = BattleStartedBattleState;
	        ItemService.UpdateItem(coliseumItem);
	    }

        /// <summary>
        /// Final step of an attack. It consumes used spells, applies unit losses, grants hero-kill
        /// XP and survival rewards, and updates battle points and win/loss stats. It then clears
        /// the arena state and raises arenaFinished. The survivor and victim lists hold unit ids
        /// within the armies, not unit codes.
        /// </summary>
        public void FinishArena(ArenaPlayer opponent, CombatResult result, bool useProtectionAmulet, Bag<int> usedSpells, 
            IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IOperationContext context)
	    {
            Item coliseumItem = GetColiseumItem();
	        IArenaState arenaState = coliseumItem.GetCapability<IArenaState>();
	        UserArmy userArmy = arenaState.UserArmy;
            // Accepted from Started, or from SetUp when the result is LOST_BY_QUIT. In the quit
            // case UserArmy is still null, so no losses or unit rewards are applied.
            if(arenaState.BattleState != BattleStartedBattleState && !(arenaState.BattleState == SetUpBattleState && result == CombatResult.LOST_BY_QUIT))
            {
                throw new Exception("Arena is not started");
            }

	        if(usedSpells != null)
	        {
	            foreach (int code in usedSpells.Keys)
	            {
	                int quantity = usedSpells.GetQuantity(code);
	                StockService.RemoveItems(code, quantity);
	            }
	        }

	        if (userArmy != null)
	        {
                int heroCode = HeroService.GetHeroCode();
	            
                // The amulet spares every unit. Without it, each unit whose id is missing from the
                // survivor list is lost, and a null list means none survived. A lost hero is
                // wounded rather than removed.
                if (useProtectionAmulet)
                {
                    StockService.RemoveItems(ProtectionAmuletCode, 1);
                }
                else
                {
                    foreach (UserUnit userUnit in userArmy.Units)
                    {
                        if (userSurvivorUnitsIds == null || ! userSurvivorUnitsIds.Contains(userUnit.Id))
                        {
                            if (userUnit.Code == heroCode)
                            {
                                HeroService.WoundHero();
                            }
                            else
                            {
                                UnitService.RemoveUnits(userUnit.Code, 1);
                            }

                        }
                    }
                }

		        {
		            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

                    // Hero XP is granted only when the hero fought and a victims list was given.
                    // The army's XP factor is put into the context before rewards are processed,
                    // and the HeroXp deltas of every kill reward are summed into givenHeroXp.
                    // Enemy units missing from the opponent army or from the unit settings, or
                    // without stats for their level, give nothing.
                    if (heroVictimsUnitsIds != null && userArmy.ContainsUnit(heroCode))
                    {
                        RewardBonusDefinition armyRewardBonusDefinition = ArmyService.GetRewardBonus(userArmy);
                        context.Put("heroXpFactor", armyRewardBonusDefinition.HeroXpFactor);
                        int givenHeroXp = 0;
		                foreach (int enemyArmyUnitId in heroVictimsUnitsIds)
		                {
		                    EnemyUnit enemyUnit = opponent.Army.GetUnitById(enemyArmyUnitId);
                            if (enemyUnit != null && unitSettings.ExistsUnitDefinition(enemyUnit.Code))
		                    {
		                        UnitDefinition enemyUnitDefinition = unitSettings.GetUnitDefinition(enemyUnit.Code);
                                CombatStatsDefinition combatStatsDefinition = enemyUnitDefinition.GetLevelStats(enemyUnit.Level);
                                if (combatStatsDefinition != null)
                                {
                                    IEnumerable<ITradeValue> tradeValues = TradeService.ProcessReward(combatStatsDefinition.HeroKillReward, context, 1);
                                    IEnumerable<UserStatTradeValue> userStatsTradeValues = TradeService.GetTradeValues<UserStatTradeValue>(tradeValues, null);
                                    foreach (UserStatTradeValue userStatsTradeValue in userStatsTradeValues)
                                    {
                                        if (userStatsTradeValue.Unit == StatUnit.HeroXp)
                                        {
                                            givenHeroXp += userStatsTradeValue.Delta;
                                        }
                                    }
                                }
		                    }
		                }
                        context.Put("givenHeroXp", givenHeroXp);
                    }

                    if (userSurvivorUnitsIds != null)
                    {
                        foreach (int unitId in userSurvivorUnitsIds)
    	                {
    	                    UserUnit userUnit = userArmy.GetUnitById(unitId);
                            if (userUnit != null && unitSettings.ExistsUnitDefinition(userUnit.Code))
    	                    {
    	                        // The survival reward uses the unit's current level from
    	                        // UnitService, not a level stored in the army.
    	                        int level = UnitService.GetLevel(userUnit.Code);
    	                        UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(userUnit.Code);
    	                        CombatStatsDefinition combatStatsDefinition = unitDefinition.GetLevelStats(level);
                                if (combatStatsDefinition != null)
                                {
                                    TradeService.ProcessReward(combatStatsDefinition.SurvivalReward, context, 1);
                                }
    	                    }
    	                }
                    }
		        }
            }


            {
                UserStats userStats = UserStatsService.GetStats();
                {
                    IStat battlePoints = userStats.GetStat<IStat>(StatUnit.BattlePoints);
                    // A win adds the opponent's win points and grants the wheel reward for the
                    // opponent's winner slot.
                    if (result == CombatResult.WON)
                    {
                        IStat wonBattles = userStats.GetStat<IStat>(StatUnit.WonBattles);
                        wonBattles.Add(1);
                        battlePoints.Add(opponent.WinPoints);
                        WheelSettings wheelSettings = SettingsModel.Instance.GetSettings<WheelSettings>();
                        ITradeValue tradeValue = wheelSettings.GetReward(opponent.WinnerSlotId);
                        TradeService.ProcessReward(tradeValue, context, 1);
                    }
                    else
                    {
                        IStat lostBattles = userStats.GetStat<IStat>(StatUnit.LostBattles);
                        lostBattles.Add(1);
                        // A loss subtracts at most the current points, so the total stops at zero.
                        // For example, 30 points with LossPoints 50 subtracts 30.
                        battlePoints.Substract(Math.Min(battlePoints.Value, opponent.LossPoints));
                    }
                    this.UserStatsService.UpdateStats(userStats);
                    // Clearing the state returns the coliseum to NoBattle so the next SetUpArena
                    // starts fresh.
                    arenaState.OpponentId = null;
                    arenaState.UserArmy = null;
                    arenaState.BattleState = NoBattleState;
                    ItemService.UpdateItem(coliseumItem);
                    // Reports the attacking side: both armies, spells, survivor lists, the flag
                    // passed as false, and the updated battle points.
                    if (arenaFinished != null)
                        arenaFinished(
                            this,
                            new FinishArenaEventArgs(
                                userArmy,
                                opponent.Army,
                                result,
                                usedSpells,
                                userSurvivorUnitsIds,
                                enemySurvivorUnitsIds,
                                null,
                                false,
                                battlePoints.Value
                            )
                        );
   
                }
            }
	    }
        /// <summary>
        /// Records an attack made against this player's defense. The result counts both as a battle
        /// and as a defense. deltaPoints is added on a win, and on a loss it is subtracted with the
        /// same clamp at the current total.
        /// </summary>
        public void ReceiveAttack(CombatResult result, int deltaPoints)
        {
            UserStats userStats = UserStatsService.GetStats();
            IStat battlePoints = userStats.GetStat<IStat>(StatUnit.BattlePoints);
            if (result == CombatResult.WON)
            {
                IStat wonBattles = userStats.GetStat<IStat>(StatUnit.WonBattles);
                wonBattles.Add(1);
                IStat wonDefenses = userStats.GetStat<IStat>(StatUnit.WonDefenses);
                wonDefenses.Add(1);
                battlePoints.Add(deltaPoints);
            }
            else
            {
                IStat lostBattles = userStats.GetStat<IStat>(StatUnit.LostBattles);
                lostBattles.Add(1);
                IStat lostDefenses = userStats.GetStat<IStat>(StatUnit.LostDefenses);
                lostDefenses.Add(1);
                battlePoints.Substract(Math.Min(battlePoints.Value, deltaPoints));
            }
            this.UserStatsService.UpdateStats(userStats);
            // Unlike FinishArena, no armies, spells or survivor lists are known here, and the flag
            // is passed as true.
            if(arenaFinished != null)
                arenaFinished(
                    this,
                    new FinishArenaEventArgs(
                        null, 
                        null, 
                        result,
                        null, 
                        null, 
                        null, 
                        null, 
                        true,
                        battlePoints.Value
                    )
                );
            

        }
	}
}
