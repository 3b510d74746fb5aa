/*
 * Runs a mission battle through three calls that must happen in order: SetUpMission, StartMission
 * and FinishMission. Progress is kept on the mission's item through its IMissionState capability,
 * using the BattleState codes "SU", "ST" and "NB". Each step checks the previous code and saves
 * the item back through ItemService. SetUpMission seeds the random service, builds the enemy army
 * and stores the seed. FinishMission settles chest rewards, spell and unit use, hero XP, survival
 * rewards and the win or loss, then resets the state, schedules attacks and raises
 * missionFinished. GetExpectedEnemyArmy builds a preview army without random picks or chests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Events.Combat;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Capabilities.Maps;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Services.Armies;
using Calnorex.Game.Services.Heroes;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Services.Combat
{
    public class CombatService : ICombatService
    {
        /// <summary>
        /// Raised at the very end of FinishMission, after the mission state has been reset and
        /// saved.
        /// </summary>
        public event EventHandler<FinishMissionEventArgs> missionFinished;

        private IMapService MapService { get; set; }
        private IItemService ItemService { get; set; }
        private IUnitService UnitService { get; set; }
        private IHeroService HeroService { get; set; }
        private IArmyService ArmyService { get; set; }
        private IStockService StockService { get; set; }
        private IStateService StateService { get; set; }
        private ITradeService TradeService { get; set; }
        private IRandomService RandomService { get; set; }
        private IUserStatsService UserStatsService { get; set; }

        /// <inheritdoc />
        public EnemyArmy SetUpMission(int missionCode, IOperationContext context)
        {
            MapService.FightMission(missionCode, context);

            // The seed is generated before CreateEnemyArmy, so every random draw made while
            // building the army comes after it. The seed read afterwards is the one stored on the
            // mission state.
            RandomService.GenerateSeed();
            EnemyArmy enemyArmy = CreateEnemyArmy(missionCode);

            Item item = MapService.GetMissionItem(missionCode);
            IMissionState state = item.GetCapability<IMissionState>();
            state.EnemyArmySeed = RandomService.GetSeed();
            // Clears any army left over from an earlier attempt. "SU" is the only state
            // StartMission accepts.
            state.UserArmy = null;
            state.BattleState = "SU";

            ItemService.UpdateItem(item);

            return enemyArmy;
        }

        /// <inheritdoc />
        public void StartMission(int missionCode, UserArmy army)
        {
            Item item = MapService.GetMissionItem(missionCode);
            IMissionState state = item.GetCapability<IMissionState>();
            // StartMission is only allowed right after set-up. A second call throws, because the
            // state is then "ST".
            if (state.BattleState != "SU")
                throw new Exception("Mission " + missionCode + " is not set up");

            state.UserArmy = army;
            state.BattleState = "ST";

            ItemService.UpdateItem(item);
        }

        /// <inheritdoc />
        public void FinishMission(int missionCode, EnemyArmy enemyArmy, CombatResult result, Bag<int> usedSpells,
            IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds,
            IList<int> heroVictimsUnitsIds, IOperationContext context)
        {
            Item item = MapService.GetMissionItem(missionCode);
            IMissionState state = item.GetCapability<IMissionState>();
            MissionDefinition missionDefinition = state.Definition;
            UserArmy userArmy = state.UserArmy;
            // Finishing is accepted from "ST" with any result, or from "SU" only when the player
            // quits. "NB" or any other state throws. When finishing from "SU", UserArmy is still
            // null from set-up, so the unit removal and the hero and survivor rewards below are
            // skipped.
            if (state.BattleState != "ST"
                && (state.BattleState != "SU" || result != CombatResult.LOST_BY_QUIT))
                throw new Exception("Mission " + missionCode + " is not started");

            // Check for collected units
            if (collectedUnitsIds != null)
            {
                // Check for doubled reward item
                int multiFactor;
                // With the DuplicateReward flag, every chest reward is processed with factor 2.
                // The item returned by the internal action replaces the current one and is the
                // item saved later.
                if (context.HasFlag(OperationFlag.DuplicateReward))
                {
                    multiFactor = 2;
                    item = StateService.PerformInternalAction(item, "limitedAction", context);
                }
                else
                {
                    multiFactor = 1;
                }

                foreach (int unitId in collectedUnitsIds)
                {
                    // Ids not found in the enemy army, and units without a chest, are skipped.
                    EnemyUnit cUnit = enemyArmy.GetUnitById(unitId);
                    if (cUnit != null && cUnit.ChestReward != null)
                        TradeService.ProcessReward(cUnit.ChestReward, context, multiFactor);
                }
            }

            // Remove spells used by user
            if (usedSpells != null)
            {
                // Each spell code is removed from stock once per counted use in the bag.
                foreach (int spellCode in usedSpells.Keys)
                {
                    int quantity = usedSpells.GetQuantity(spellCode);
                    StockService.RemoveItems(spellCode, quantity);
                }
            }

            // Remove units used by user
            if (userArmy != null)
            {
                int heroCode = HeroService.GetHeroCode();
				// Units are lost unless the mission's tutorial constraint forbids it.
				if (ConsumesUnits(missionCode))
				{
	                foreach (UserUnit unit in userArmy.Units)
	                {
	                    // A null survivor list means every unit in the army is lost. The hero is
	                    // wounded rather than removed. Each other lost entry removes one unit of
	                    // its code, so three entries of code 5 with one surviving id remove two
	                    // units.
	                    if (userSurvivorUnitsIds == null || !userSurvivorUnitsIds.Contains(unit.Id))
	                    {
	                        if (unit.Code == heroCode)
	                            HeroService.WoundHero();
	                        else
	                            UnitService.RemoveUnits(unit.Code, 1);
	                    }
	                }
				}

                // Process rewards
                UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

                // Compute hero kills
                if (heroVictimsUnitsIds != null && userArmy.ContainsUnit(heroCode))
                {
                    // The army's hero XP factor is put into the context before the kill rewards
                    // are processed, so those calls receive it.
                    RewardBonusDefinition rewardBonus = ArmyService.GetRewardBonus(userArmy);
                    context.Put("heroXpFactor", rewardBonus.HeroXpFactor);
                    int givenHeroXp = 0;
                    foreach (int unitId in heroVictimsUnitsIds)
                    {
                        EnemyUnit cUnit = enemyArmy.GetUnitById(unitId);
                        if (cUnit != null && unitSettings.ExistsUnitDefinition(cUnit.Code))
                        {
                            UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(cUnit.Code);
                            // Kill rewards use the stats for the enemy unit's own level. A level
                            // with no stats gives nothing.
                            CombatStatsDefinition combatStats = unitDefinition.GetLevelStats(cUnit.Level);
                            if (combatStats != null)
                            {
                                IEnumerable<ITradeValue> tradeValues = TradeService.ProcessReward(combatStats.HeroKillReward, context);
                                IEnumerable<UserStatTradeValue> xpTradeValues = TradeService.GetTradeValues<UserStatTradeValue>(tradeValues, null);
                                foreach (UserStatTradeValue xpTradeValue in xpTradeValues)
                                {
                                    // Only HeroXp deltas are summed. Two victims that each yield
                                    // 10 HeroXp give a total of 20.
                                    if (xpTradeValue.Unit == StatUnit.HeroXp)
                                        givenHeroXp += xpTradeValue.Delta;
                                }
                            }
                        }
                    }
                    // Written even when zero, whenever the hero fought and a victim list was
                    // given.
                    context.Put("givenHeroXp", givenHeroXp);
                }

                // Compute user units survivors
                if (userSurvivorUnitsIds != null)
                {
                    foreach (int survivorUnitId in userSurvivorUnitsIds)
                    {
                        UserUnit unit = userArmy.GetUnitById(survivorUnitId);
                        if (unit != null && unitSettings.ExistsUnitDefinition(unit.Code))
                        {
                            // Survival rewards use the player's current level for that unit code,
                            // read from UnitService, not any level stored in the army.
                            int level = UnitService.GetLevel(unit.Code);
                            UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(unit.Code);
                            CombatStatsDefinition combatStats = unitDefinition.GetLevelStats(level);
                            if (combatStats != null)
                            {
                                TradeService.ProcessReward(combatStats.SurvivalReward, context);
                            }
                        }
                    }
                }
            }

            if (result == CombatResult.WON)
            {
                // A separate context with the same flags collects what WinMission writes. Only its
                // "reward" entry is copied back, under "MissionReward".
                IOperationContext rewardContext = new BasicOperationContext(context.Flags);
                MapService.WinMission(missionCode, rewardContext);
                if (rewardContext.ContainsKey("reward"))
                {
                    IEnumerable<ITradeValue> reward = rewardContext.Get<IEnumerable<ITradeValue>>("reward");
                    // Rewards in the "first-time" category are left out. Where is lazy, so the
                    // filter runs whenever the value is enumerated.
                    context.Put("MissionReward", reward.Where(reward1 => reward1.Category != "first-time"));
                }
            }
            else
            {
                MapService.LoseMission(missionCode);
            }

            // set combat state as FINISHED and update item
            state.EnemyArmySeed = null;
            state.UserArmy = null;
            // Back to "NB", so StartMission or FinishMission throws until the mission is set up
            // again.
            state.BattleState = "NB";
            ItemService.UpdateItem(item);

            TerritoryDefinition territoryDefinition = missionDefinition.Territory;
            // Only missions on a territory schedule the next attacks on its continent. Missions
            // without a territory skip this step.
            if (territoryDefinition != null)
            {
                ContinentDefinition continentDefinition = territoryDefinition.Continent;
                MapService.ScheduleNextAttacks(continentDefinition.Code);
            }

            // Notify the service listeners and finish combat
            var eventHandler = missionFinished;
            if (eventHandler != null)
                eventHandler(this, new FinishMissionEventArgs(userArmy, enemyArmy, result, usedSpells, userSurvivorUnitsIds,
                    enemySurvivorUnitsIds, collectedUnitsIds));
        }

        private bool ConsumesUnits(int missionCode)
        {
            MapSettings settings = SettingsModel.Instance.GetSettings<MapSettings>();
            MissionDefinition missionDefinition = settings.GetMission(missionCode);
            TutorialConstraint tutorialConstraint = missionDefinition.TutorialConstraint;
            // True when the mission has no tutorial constraint, or its constraint lacks the
            // AVOID_UNIT_REMOVAL_ON_LOSE behaviour.
            return tutorialConstraint == null || !tutorialConstraint.HasBehaviuor("AVOID_UNIT_REMOVAL_ON_LOSE");
		}

        #region Auxiliar methods

        /// <summary>
        /// Creates a new enemy army based on the constraints defined by the given mission code.
        /// </summary>
        /// <returns>A new enemy army based on the mission constraints</returns>
        private EnemyArmy CreateEnemyArmy(int missionCode)
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            UnitLevelSettings unitLevelSettings = SettingsModel.Instance.GetSettings<UnitLevelSettings>();
            // The "upgrade-level" definition turns a unit code and the player's level into the
            // enemy unit's level.
            UnitLevelDefinition unitLevelDefinition = unitLevelSettings.GetDefinition("upgrade-level");

            UserStats stats = UserStatsService.GetStats();
            LeveledStat xpStat = stats.GetStat<LeveledStat>(StatUnit.Xp);
            int playerLevel = xpStat.GetLevel().Num;

            MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
            MissionDefinition missionDefinition = mapSettings.GetMission(missionCode);
            ArmyConstraint armyConstraint = missionDefinition.EnemyConstraint;
            AIConstraint aiConstraint = armyConstraint.AIConstraint;

            ResourceConstraint[] rewardResourceConstraints = null;
            ChestConstraint chestConstraint = null;
            // Chest rewards come from the territory's continent, or else from the sea route. With
            // neither, no unit carries a chest.
            if (missionDefinition.Territory != null)
            {
                chestConstraint = missionDefinition.Territory.Continent.ChestConstraint;
            }
            else if (missionDefinition.SeaRoute != null)
            {
                chestConstraint = missionDefinition.SeaRoute.ChestConstraint;
            }

            if (chestConstraint != null)
            {
                // Three resource choices are drawn up front by weight, each with r in [0,
                // TotalWeight). A unit that gets a chest later picks one of these three.
                rewardResourceConstraints = new ResourceConstraint[3];
                for (int i = 0; i < rewardResourceConstraints.Length; i++)
                {
                    int r = RandomService.LessThan(chestConstraint.TotalWeight);
                    rewardResourceConstraints[i] = chestConstraint.GetResource(r);
                }
            }

            int[] initialSkillsLevels = new int[0];

            EnemyArmyBuilder enemyArmyBuilder = new EnemyArmyBuilder(aiConstraint.RandomChance, 1000);
            foreach (UnitConstraint unitConstraint in armyConstraint.UnitsContraints)
            {
                // Candidates are the listed codes plus every unit with one of the tags. Duplicates
                // stay in the list and make that code more likely.
                List<int> codes = new List<int>(unitConstraint.Codes);
                foreach (string tag in unitConstraint.Tags)
                {
                    IList<UnitDefinition> unitDefinitions = unitSettings.GetUnitDefinitionsByTag(tag);
                    if (unitDefinitions != null)
                    {
                        foreach (UnitDefinition unitDefinition in unitDefinitions)
                        {
                            codes.Add(unitDefinition.Code);
                        }
                    }
                }
                if (codes.Count == 0)
                    throw new Exception("Neither code nor tag defined in unit constraint for mission " + missionCode);

                int unitIndex = 0;
                // Sorting fixes the order, so a given draw picks the same code whatever order the
                // settings list them in. A single candidate draws no random number.
                if (codes.Count > 1)
                {
                    codes.Sort();
                    unitIndex = RandomService.LessThan(codes.Count);
                }
                int unitCode = codes[unitIndex];

                // The level is the larger of MinLevel (0 if unset) and the scaled level. MinLevel
                // 3 with a scaled level of 5 gives 5.
                int unitLevel = Math.Max(unitConstraint.MinLevel ?? 0, unitLevelDefinition.GetUnitLevel(unitCode, playerLevel));
                CustomizationInfo customizationInfo = UnitService.GetCustomization(unitCode);
                StockTradeValue chestReward = null;
                if (rewardResourceConstraints != null)
                {
                    UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(unitCode);
                    // Integer math: a unit chest probability of 40 with a modifier of 50 gives 40
                    // × 50 / 100 = 20, a 20% chance. A result of 100 or more always grants a chest
                    // without a draw, and 0 or less never does.
                    int chestProbability = unitDefinition.ChestProbability * missionDefinition.ChestProbabilityModifier / 100;
                    if (chestProbability > 0 && (chestProbability >= 100 || RandomService.LessThan(100) < chestProbability))
                    {
                        int r = RandomService.LessThan(rewardResourceConstraints.Length);
                        ResourceConstraint resourceConstraint = rewardResourceConstraints[r];
                        int quantity = RandomService.Between(resourceConstraint.Min, resourceConstraint.Max);
                        // The quantity is drawn from the chosen resource's Min to Max range.
                        chestReward = new StockTradeValue(resourceConstraint.Code, quantity, StockStrategy.Saturation);
                    }
                }

                enemyArmyBuilder.AddUnit(unitConstraint.Wave, unitCode, unitLevel, initialSkillsLevels, customizationInfo,
                    chestReward, unitConstraint.MissionTarget);
            }

            return enemyArmyBuilder.Build();
        }

        /// <inheritdoc />
        public EnemyArmy GetExpectedEnemyArmy(int missionCode)
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            UnitLevelSettings unitLevelSettings = SettingsModel.Instance.GetSettings<UnitLevelSettings>();
            UnitLevelDefinition unitLevelDefinition = unitLevelSettings.GetDefinition("upgrade-level");

            UserStats stats = UserStatsService.GetStats();
            LeveledStat xpStat = stats.GetStat<LeveledStat>(StatUnit.Xp);
            int playerLevel = xpStat.GetLevel().Num;

            MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
            MissionDefinition missionDefinition = mapSettings.GetMission(missionCode);
            ArmyConstraint armyConstraint = missionDefinition.EnemyConstraint;
            AIConstraint aiConstraint = armyConstraint.AIConstraint;

            int[] initialSkillsLevels = new int[0];

            EnemyArmyBuilder enemyArmyBuilder = new EnemyArmyBuilder(aiConstraint.RandomChance, 1000);
            foreach (UnitConstraint unitConstraint in armyConstraint.UnitsContraints)
            {
                List<int> codes = new List<int>(unitConstraint.Codes);
                foreach (string tag in unitConstraint.Tags)
                {
                    IList<UnitDefinition> unitDefinitions = unitSettings.GetUnitDefinitionsByTag(tag);
                    if (unitDefinitions != null)
                    {
                        foreach (UnitDefinition unitDefinition in unitDefinitions)
                        {
                            codes.Add(unitDefinition.Code);
                        }
                    }
                }

                // A single candidate is treated as a known unit and gets its real level and
                // customization. Here MinLevel defaults to 1, not the 0 used in CreateEnemyArmy.
                if (codes.Count == 1)
                {
                    // If there is only one unit of such code, we assume that the quantity is one and we don't need to
                    // customize the unit.
                    int unitCode = codes[0];
                    int unitLevel = Math.Max(unitConstraint.MinLevel ?? 1, unitLevelDefinition.GetUnitLevel(unitCode, playerLevel));
                    CustomizationInfo customizationInfo = UnitService.GetCustomization(unitCode);
                    enemyArmyBuilder.AddUnit(unitConstraint.Wave, unitCode, unitLevel, initialSkillsLevels, customizationInfo, null, unitConstraint.MissionTarget);
                }
                else
                {
                    // If there are more than one unit, we assume that there is more than one real unit in this position
                    enemyArmyBuilder.AddUnit(unitConstraint.Wave, 0, unitConstraint.MinLevel ?? 1, initialSkillsLevels, CustomizationInfo.Empty(), null, unitConstraint.MissionTarget);
                }
            }

            return enemyArmyBuilder.Build();
        }

        #endregion
    }
}
