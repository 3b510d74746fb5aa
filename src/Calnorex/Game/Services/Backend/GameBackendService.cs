/*
 * Loads the server's view of a player into the local game database and keeps server-sent special
 * items up to date. CleanDatabase empties the user, stats, info, grid, item, rack, stock, goal,
 * counter, early-unlock and time-machine stores, which are the same stores PopulateDatabase writes
 * to. PopulateDatabase walks the world JSON one section at a time: user and AB groups, stats,
 * info, multiplayer, stock, counters, time machines, unlocks, goals with tasks, racks, then grids
 * with their items. It ends by giving every map mission a rack item if it has none. Entries whose
 * code has no definition in the settings are logged and skipped, and the load goes on.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Daos.Goals;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Daos.Locks;
using Calnorex.Commons.Daos.Racks;
using Calnorex.Commons.Daos.Stats;
using Calnorex.Commons.Daos.Stocks;
using Calnorex.Commons.Daos.Timers;
using Calnorex.Commons.Daos.Users;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Timers;
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Settings.Grids;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Daos.Users;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Tournaments;
using Calnorex.Game.Settings.Maps;

namespace Calnorex.Game.Services.Backend
{
    /// <summary>
    /// Backend service for the game, built on the shared BackendService. It adds game-specific
    /// config sync and the full rebuild of the local world from server data.
    /// </summary>
    public class GameBackendService : BackendService
    {
        #region Properties

        /// <summary>
        /// Persistence stores filled by PopulateDatabase and emptied by CleanDatabase.
        /// </summary>
        private IUserDao UserDao { get; set; }
        private IUserStatsDao UserStatsDao { get; set; }
        private IUserInfoDao UserInfoDao { get; set; }
        private IGridDao GridDao { get; set; }
        private IItemDao ItemDao { get; set; }
        private IRackDao RackDao { get; set; }
        private IGoalDao GoalDao { get; set; }
        private IStockDao StockDao { get; set; }
        private ICounterDao CounterDao { get; set; }
        private IEarlyUnlockDao EarlyUnlockDao { get; set; }
        private ITimeMachineDao TimeMachineDao { get; set; }

        /// <summary>
        /// ItemFactory builds items from JSON values, both with and without creation notification.
        /// GridFactory builds grids, and ItemService saves the special items from config.
        /// </summary>
        private ItemFactory ItemFactory { get; set; }
        private GridFactory GridFactory { get; set; }
        private IItemService ItemService { get; set; }

        #endregion

        #region Protected methods
        /// <summary>
        /// Runs the base config sync first. Special items are applied only once UserPrefs reports
        /// the user as synchronized, so config that arrives before that leaves items untouched.
        /// </summary>
        protected override void SynchronizeConfig(JSONObject configJson)
        {
            base.SynchronizeConfig(configJson);
            if (UserPrefs.Synchronized)
            {
                ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
                // A config without a "specialItems" array changes no items.
                JSONArray itemsJson = configJson.GetArray("specialItems");
                if (itemsJson != null)
                {
                    foreach (JSONValue itemJson in itemsJson)
                    {
                        int itemCode = itemJson.Obj.GetInteger("code");
                        // Each special item is built from its id, code, tile position and info
                        // map, then written through ItemService.UpdateItem rather than inserted
                        // straight into ItemDao.
                        if (itemSettings.ExistsItemDefinition(itemCode))
                        {
                            int itemId = itemJson.Obj.GetInteger("id");
                            TilePosition tp = JSONHelper.MapTilePosition(itemJson.Obj.GetObject("position"));
                            // Correct info values to dictionary of <string,object> type
                            Dictionary<string, object> itemInfo = JSONHelper.Map(itemJson.Obj.GetObject("info"));
                            // Create persistent item
                            Item item = ItemFactory.CreateItem(itemId, itemCode, tp, itemInfo);
                            ItemService.UpdateItem(item);
                        }
                        else
                        {
                            // Unknown codes are only logged, and the loop moves on to the next
                            // entry.
                            log.ErrorFormat("Unknown control item : {0}", itemCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the current user (AppPrefs.UserId) is deleted from UserDao. The stats store is
        /// cleared by its parameterless Delete, and every other store is cleared in full.
        /// </summary>
        protected override void CleanDatabase()
        {
            UserDao.Delete(AppPrefs.UserId);
            UserStatsDao.Delete();
            UserInfoDao.DeleteAll();
            GridDao.DeleteAll();
            ItemDao.DeleteAll();
            RackDao.DeleteAll();
            StockDao.DeleteAll();
            GoalDao.DeleteAll();
            CounterDao.DeleteAll();
            EarlyUnlockDao.DeleteAll();
            TimeMachineDao.DeleteAll();
        }

        /// <summary>
        /// Turns the world JSON into stored records and in-memory models. Each section is
        /// independent, and most optional arrays are skipped when missing.
        /// </summary>
        protected override void PopulateDatabase(JSONObject worldJson)
        {
            // Read user.
            JSONObject userJson = worldJson.GetObject("user");
            long userId = userJson.GetLong("id");
            long vgnId = userJson.GetLong("vgnId");
            // Game and custom flags arrive as numeric bitmasks and are wrapped in BitmaskFlagSet.
            IFlagSet gameFlags = new BitmaskFlagSet(userJson.GetLong("gameFlags"));
            IFlagSet customFlags = new BitmaskFlagSet(userJson.GetLong("customFlags"));
            int txCount = userJson.GetInteger("txCount");
            // Timestamps in the JSON are numbers, which DateTimeHelper.GetDateTime turns into
            // DateTime values; every later date field is read the same way.
            DateTime createdOn = DateTimeHelper.GetDateTime(userJson.GetLong("createdOn"));

            // Insert user into database
            UserDao.Insert(new User(userId, vgnId, gameFlags, customFlags, txCount, createdOn));

            // Update group.
            JSONObject group = userJson.GetObject("group");
            // A fresh map is always built. When "group" is missing, ABGroups is replaced with an
            // empty map instead of keeping the old groups.
            Dictionary<string, string> groups = new Dictionary<string, string>();
            if (group != null)
            {
                foreach (string name in group.Keys)
                {
                    groups.Add(name, group.GetString(name));
                }
            }
            UserPrefs.ABGroups = groups;

            // Read stats
            JSONArray statsJson = worldJson.GetArray("stats");
            {
                StatSettings statSettings = SettingsModel.Instance.GetSettings<StatSettings>();
                {
                    var userStats = new UserStats();
                    foreach (JSONValue statJson in statsJson)
                    {
                        String unitName = statJson.Obj.GetString("unit");
                        // A unit name with no matching StatUnit is skipped. If the name ends in
                        // "_level" it is logged at debug level only, so "x_level" produces no
                        // warning; any other unknown name is logged as a warning.
                        var unit = StatUnit.GetByName(unitName);
                        if (unit != null)
                        {
                            int value = statJson.Obj.GetInteger("value");
                            // The kind of stat built depends on the runtime type of the definition
                            // for the unit. A definition that matches none of the four checks adds
                            // no stat.
                            IStatDefinition definition = statSettings.GetDefinition(unit);
                            if (definition is SimpleStatDefinition)
                            {
                                userStats.AddStat(new SimpleStat(definition, value));
                            }
                            else if (definition is LeveledStatDefinition)
                            {
                                userStats.AddStat(new LeveledStat((LeveledStatDefinition)definition, value));
                            }
                            else if (definition is DailyBonusStatDefinition)
                            {
                                // Daily bonus stats also keep when they were last updated, read
                                // from "lastUpdate".
                                DateTime lastUpdate = DateTimeHelper.GetDateTime(statJson.Obj.GetLong("lastUpdate"));
                                userStats.AddStat(new DailyBonusStat((DailyBonusStatDefinition)definition, value, lastUpdate));
                            }
                            else if (definition is TimeBasedStatDefinition)
                            {
                                // The cap for a time-based stat gets its own unit named after the
                                // entry's unit plus "_max", so unit "x" uses "x_max". Its
                                // definition value and its stat value are both the entry's current
                                // value.
                                StatUnit maxUnit = StatUnit.GetByName(statJson.Obj.GetString("unit") + "_max");
                                IStat maxStat = new SimpleStat(new SimpleStatDefinition(maxUnit, value), value);
                                // The reference time is read from the entry's "lastUpdate" field.
                                DateTime refTime = DateTimeHelper.GetDateTime(statJson.Obj.GetLong("lastUpdate"));
                                userStats.AddStat(new TimeBasedStat((TimeBasedStatDefinition)definition, value, maxStat, refTime));
                            }
                        }
                        else if (unitName.EndsWith("_level"))
                        {
                            log.DebugFormat("Stat unit {0} skipped", unitName);
                        }
                        else
                        {
                            log.WarnFormat("Unknown stat unit: {0}", unitName);
                        }
                    }
                    // All stats are collected into one UserStats and inserted once, after the
                    // loop.
                    UserStatsDao.Insert(userStats);
                    // Read info
                    JSONObject info = worldJson.GetObject("info");
                    if (info != null)
                    {
                        // Every info key is saved as a string value under the same key.
                        foreach (string key in info.Keys)
                        {
                            string value = info.GetString(key);
                            UserInfoDao.Save(key, value);
                        }
                    }


                    //multiplayer
                    JSONObject multiplayer = worldJson.GetObject("multiplayer");
                    if (multiplayer != null)
                    {
                        // Tournament data is reduced to string entries in the same info store that
                        // the "info" section uses.
                        TournamentsInfo tournamentInfo = JSONHelper.MapTournamentsInfo(multiplayer);
                        UserInfoDao.Save("tournamentId", tournamentInfo.TournamentId.ToString());
                        UserInfoDao.Save("rankingId", tournamentInfo.RankingId.ToString());
                        UserInfoDao.Save("tournamentsSeason", tournamentInfo.Season.ToString());
                        // The end time is saved as a numeric timestamp string, the reverse of how
                        // dates are read from the JSON.
                        UserInfoDao.Save("tournamentsEnd", DateTimeHelper.GetTimestamp(tournamentInfo.End).ToString());
                        // The previous tournament and ranking ids are written only when present,
                        // so a missing value adds no key.
                        if (tournamentInfo.PreviousTournamentId != null)
                        {
                            UserInfoDao.Save("prevTournamentId", tournamentInfo.PreviousTournamentId.ToString());
                        }
                        if (tournamentInfo.PreviousRankingId != null)
                        {
                            UserInfoDao.Save("prevRankingId", tournamentInfo.PreviousRankingId.ToString());
                        }
                    }


                    // Read stock.
                    JSONArray stockJson = worldJson.GetArray("stock");
                    if (stockJson != null)
                    {
                        foreach (JSONValue stockedItemJson in stockJson)
                        {
                            int itemCode = stockedItemJson.Obj.GetInteger("code");
                            int quantity = stockedItemJson.Obj.GetInteger("quantity");
                            // Stock entries are stored as code and quantity pairs, without
                            // checking the code against item settings.
                            StockDao.Insert(new CounterStockedItem(itemCode, quantity));
                        }
                    }

                    // Read counters
                    CounterSettings counterSettings = SettingsModel.Instance.GetSettings<CounterSettings>();
                    JSONArray countersJson = worldJson.GetArray("counters");
                    if (countersJson != null)
                    {
                        foreach (JSONValue counterJson in countersJson)
                        {
                            int code = counterJson.Obj.GetInteger("code");
                            // Each counter pairs the definition found for its code with the stored
                            // value.
                            CounterDefinition definition = counterSettings.GetCounterDefinition(code);
                            int value = counterJson.Obj.GetInteger("value");
                            CounterDao.Insert(new Calnorex.Commons.Models.Counters.Counter(definition, value));
                        }
                    }

                    // Read time machines
                    TimeMachineSettings tmSettings = SettingsModel.Instance.GetSettings<TimeMachineSettings>();
                    JSONArray tmsJson = worldJson.GetArray("tms");
                    if (tmsJson != null)
                    {
                        foreach (JSONValue tmJson in tmsJson)
                        {
                            int tmId = tmJson.Obj.GetInteger("id");
                            // Only time machines with a known definition are stored, each with its
                            // reference time from "timeRef".
                            if (tmSettings.ExistsDefinition(tmId))
                            {
                                TimeMachineDefinition definition = tmSettings.GetDefinition(tmId);
                                DateTime timeRef = DateTimeHelper.GetDateTime(tmJson.Obj.GetLong("timeRef"));
                                TimeMachineDao.Insert(new TimeMachine(definition, timeRef));
                            }
                            else
                            {
                                log.ErrorFormat("Unknown time machine: {0}", tmId);
                            }
                        }
                    }

                    // Read Unlocks
                    JSONArray unlocksJson = worldJson.GetArray("unlocks");
                    if (unlocksJson != null)
                    {
                        foreach (JSONValue unlockJson in unlocksJson)
                        {
                            // Each unlock is a bare number, cast to int and stored as-is.
                            EarlyUnlockDao.Insert((int)unlockJson.Integer);
                        }
                    }
                    // Read goals
                    GoalSettings goalSettings = SettingsModel.Instance.GetSettings<GoalSettings>();
                    // Each goal is added both to the UserGoals model from GoalDao and saved on its
                    // own, so the in-memory goals and the stored ones hold the same entries.
                    UserGoals goals = GoalDao.GetGoals();
                    JSONArray goalsJson = worldJson.GetArray("goals");
                    if (goalsJson != null)
                    {
                        foreach (JSONValue goalJson in goalsJson)
                        {
                            int goalCode = goalJson.Obj.GetInteger("code");
                            if (goalSettings.ExistsGoalDefinition(goalCode))
                            {
                                DateTime startTime = DateTimeHelper.GetDateTime(goalJson.Obj.GetLong("startTime"));
                                long ctime = goalJson.Obj.GetLong("completeTime");
                                // A completion time of zero or less means the goal is not complete
                                // and becomes null. For example, 0 gives null, while any positive
                                // timestamp gives a date.
                                DateTime? completeTime = ctime > 0 ? DateTimeHelper.GetDateTime(ctime) : null as DateTime?;
                                bool wasShown = goalJson.Obj.GetBoolean("wasShown");
                                bool collected = goalJson.Obj.GetBoolean("collected");
                                Goal goal = new Goal(goalCode, startTime, completeTime, wasShown, collected);

                                goals.AddGoal(goal);
                                GoalDao.SaveGoal(goal);

                                // Tasks are read only for known goals. Each known task is added to
                                // its goal's Tasks under its code and saved separately.
                                JSONArray tasksJson = goalJson.Obj.GetArray("tasks");
                                if (tasksJson != null)
                                {
                                    foreach (JSONValue taskJson in tasksJson)
                                    {
                                        int taskId = taskJson.Obj.GetInteger("id");
                                        if (goalSettings.ExistsTaskDefinition(taskId))
                                        {
                                            int currentValue = taskJson.Obj.GetInteger("currentValue");
                                            long tTime = taskJson.Obj.GetLong("completeTime");
                                            // Task completion uses the same rule as goals: a
                                            // non-positive time means not complete.
                                            DateTime? tCompleteTime = tTime > 0 ? DateTimeHelper.GetDateTime(tTime) : null as DateTime?;
                                            Task task = new Task(taskId, tCompleteTime, currentValue);
                                            goal.Tasks.Add(task.Code, task);
                                            GoalDao.SaveTask(task);
                                        }
                                        else
                                        {
                                            log.ErrorFormat("Unknown task: {0}", taskId);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                log.ErrorFormat("Unknown goal: {0}", goalCode);
                            }
                        }
                    }
                    // Read racks
                    ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
                    JSONArray racksJson = worldJson.GetArray("racks");
                    if (racksJson != null)
                    {
                        foreach (JSONValue rackJson in racksJson)
                        {
                            int itemCode = rackJson.Obj.GetInteger("code");
                            if (itemSettings.ExistsItemDefinition(itemCode))
                            {
                                int itemId = rackJson.Obj.GetInteger("id");
                                Dictionary<string, object> itemInfo = JSONHelper.Map(rackJson.Obj.GetObject("info"));
                                // Rack items have no tile position, so they are created with a
                                // null position and stored in RackDao instead of ItemDao.
                                Item item = ItemFactory.CreateItem(itemId, itemCode, null, itemInfo);
                                RackDao.Insert(item);
                            }
                            else
                            {
                                log.ErrorFormat("Unknown rack item : {0}", itemCode);
                            }
                        }
                    }

                    // Read grids
                    GridSettings gridSettings = SettingsModel.Instance.GetSettings<GridSettings>();
                    JSONArray gridsJson = worldJson.GetArray("grids");
                    if (gridsJson != null)
                    {
                        foreach (JSONValue gridJson in gridsJson)
                        {
                            int gridId = gridJson.Obj.GetInteger("id");
                            if (gridSettings.ExistsDefinition(gridId))
                            {
                                // offset
                                JSONObject offsetJson = gridJson.Obj.GetObject("offset");
                                // The grid offset comes from the "offset" object's x and y values.
                                Index2 offset = new Index2(offsetJson.GetInteger("x"), offsetJson.GetInteger("y"));
                                // rects
                                List<Rectangle> rects = new List<Rectangle>();
                                JSONArray rectsJson = gridJson.Obj.GetArray("rects");
                                foreach (JSONValue rectJson in rectsJson)
                                {
                                    int x1 = rectJson.Obj.GetInteger("x1"), y1 = rectJson.Obj.GetInteger("y1");
                                    int x2 = rectJson.Obj.GetInteger("x2"), y2 = rectJson.Obj.GetInteger("y2");
                                    // The JSON gives inclusive corner tiles, so one is added to
                                    // each difference to get the size. For example, x1=2 and x2=5
                                    // give a width of 4.
                                    rects.Add(new Rectangle(x1, y1, x2 - x1 + 1, y2 - y1 + 1));
                                }

                                // Create grid
                                IGrid grid = GridFactory.CreateGrid(gridId, offset, rects);
                                // Insert grid into database
                                GridDao.Insert(grid);

                                // Create grid items
                                List<Item> items = new List<Item>();
                                JSONArray gridItemsJson = gridJson.Obj.GetArray("items");
                                if (gridItemsJson != null)
                                {
                                    foreach (JSONValue itemJson in gridItemsJson)
                                    {
                                        int itemCode = itemJson.Obj.GetInteger("code");
                                        if (itemSettings.ExistsItemDefinition(itemCode))
                                        {
                                            int itemId = itemJson.Obj.GetInteger("id");
                                            TilePosition tp = JSONHelper.MapTilePosition(itemJson.Obj.GetObject("position"));
                                            // Correct info values to dictionary of <string,object> type
                                            Dictionary<string, object> itemInfo = JSONHelper.Map(itemJson.Obj.GetObject("info"));
                                            // Create item without notify its creation
                                            Item item = ItemFactory.CreateRawItem(itemId, itemCode, tp, itemInfo);
                                            items.Add(item);
                                            ItemDao.Insert(item);
                                        }
                                        else
                                        {
                                            log.ErrorFormat("Unknown grid item : {0}", itemCode);
                                        }
                                    }
                                }

                                // Resort items by z position
                                items.Sort(delegate (Item a, Item b)
                                {
                                    return a.Position.z - b.Position.z;
                                });

                                // Add items to grid
                                foreach (Item item in items)
                                {
                                    // Each item is placed at its own stored position.
                                    grid.AddItemAt(item, item.Position);
                                }

                                // Initialize items
                                foreach (Item item in items)
                                {
                                    // Items are initialized in a separate pass, after every item
                                    // is already on the grid, so initialization sees a fully
                                    // populated grid.
                                    ItemFactory.InitializeItem(item);
                                }
                            }
                            else
                            {
                                log.ErrorFormat("Unknown grid : {0}", gridId);
                            }
                        }
                    }

                    // Fill rack with missions
                    MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
                    // Gives every mission on every map, across all territory missions and
                    // sea-route missions, a rack item keyed by the mission's ItemId.
                    foreach (MapDefinition map in mapSettings.GetMaps())
                    {
                        foreach (ContinentDefinition continent in map.GetContinents())
                        {
                            foreach (TerritoryDefinition territory in continent.GetTerritories())
                            {
                                foreach (MissionDefinition mission in territory.GetMissions())
                                {
                                    Item item = RackDao.Get(mission.ItemId);
                                    // Rack items already loaded from "racks" are kept. Only
                                    // missing ones are created, from the mission code with no
                                    // position and no info.
                                    if (item == null)
                                    {
                                        item = ItemFactory.CreateItem(mission.ItemId, mission.Code, null);
                                        RackDao.Insert(item);
                                    }
                                }
                            }
                        }
                        foreach (SeaRouteDefinition seaRoute in map.GetSeaRoutes())
                        {
                            foreach (MissionDefinition mission in seaRoute.GetMissions())
                            {
                                // Sea-route missions follow the same rule: an existing rack item
                                // is left as it is.
                                Item item = RackDao.Get(mission.ItemId);
                                if (item == null)
                                {
                                    item = ItemFactory.CreateItem(mission.ItemId, mission.Code, null);
                                    RackDao.Insert(item);
                                }
                            }
                        }
                    }

                }
            }
        }

        #endregion

    }
}
