/*
 * Builds a game context over in-memory DAOs for each economy test. The constructor first installs
 * item, stat, speed-up, counter, grid and view settings on the shared SettingsModel. It then loads
 * the object definitions into a context and writes a 20 by 20 grid and a full granary counter
 * through its DAOs. Subclasses call World to give the player credits and rice, and PlaceRiceField
 * to put a rice field in a state since a given time. They read results back through Credits,
 * RiceInStock and StateOf, which read what World and PlaceRiceField wrote.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Daos.Stats;
using Calnorex.Commons.Daos.Stocks;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Commons.Settings.Grids;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils;

namespace AssemblyCSharp.Tests.Economy
{
	/// <summary>
	/// A town and a player as the game's context joins them: the item model, the command service
	/// with the commands it runs, and the economy (stats, stock, trades, purchases, the store).
	/// The rice field makes rice; its upgrade costs rice and is sped up with gems (credits); the
	/// rice packs buy missing rice for gems; the granary holds 100 rice.
	/// </summary>
	public abstract class EconomyTest : CoreTest
	{
		/// <summary>
		/// Item codes that key the item, view and stock settings. Rice also keys the stock row that
		/// World inserts.
		/// </summary>
		public const int Rice = 3001;
		public const int RicePack = 3101;
		public const int BigRicePack = 3102;
		public const int Hammer = 5200;
		public const int Builder = 5104;
		public const int RiceField = 1101;
		public const int ShopPack = 4001;
		/// <summary>
		/// Granary is the stock key that rice is stocked under. GranaryLimit is the counter id that
		/// the item settings map that key to.
		/// </summary>
		public const string Granary = "rice";
		public const int GranaryLimit = 5001;

		/// <summary>
		/// Objects with an id are fetched by that id. The commands have no id and are marked
		/// singleton='false', so the context builds a fresh one each time. The broker is
		/// OfflineServerTest's nested Broker, written with +, the runtime's separator for nested
		/// types. The trade service gets four processors: user stats, stock, buyable stock and
		/// speed-up values.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='applicationManager' class='ApplicationManager'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Commons.Services.Commands.CommandService'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.ItemInteractCommand' singleton='false'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.BuyStockedItemsCommand' singleton='false'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.BuyItemCommand' singleton='false'/>
  <object id='itemDao' class='Calnorex.Commons.Daos.Items.CacheItemDao'/>
  <object id='rackDao' class='Calnorex.Commons.Daos.Racks.CacheRackDao'/>
  <object id='gridDao' class='Calnorex.Commons.Daos.Grids.CacheGridDao'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='counterDao' class='Calnorex.Game.Daos.Counters.GameCacheCounterDao'/>
  <object id='counterService' class='Calnorex.Game.Services.Counters.GameCounterService'/>
  <object id='itemService' class='Calnorex.Commons.Services.Items.ItemService'/>
  <object id='rackService' class='Calnorex.Commons.Services.Racks.RackService'/>
  <object id='gridService' class='Calnorex.Game.Service.Grid.GameGridService'/>
  <object id='gridFactory' class='Calnorex.Game.Models.Grids.Factories.GameGridFactory'/>
  <object id='itemFactory' class='Calnorex.Commons.Services.Items.ItemFactory'/>
  <object id='stateService' class='Calnorex.Commons.Services.States.StateService'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'>
    <property name='Checkers'>
      <list>
        <object class='Calnorex.Commons.Services.Locks.Checkers.UserStatsUnlockConditionChecker'/>
      </list>
    </property>
  </object>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
  <object id='userStatsDao' class='Calnorex.Commons.Daos.Stats.CacheUserStatsDao'/>
  <object id='stockDao' class='Calnorex.Commons.Daos.Stocks.CacheStockDao'/>
  <object id='paymentTransactionDao' class='Calnorex.Commons.Daos.Billing.CachePaymentTransactionDao'/>
  <object id='promotionDao' class='Calnorex.Commons.Daos.Billing.CachePromotionDao'/>
  <object id='userStatsService' class='Calnorex.Commons.Services.Stats.UserStatsService'/>
  <object id='stockService' class='Calnorex.Commons.Services.Stocks.StockService'/>
  <object id='buyService' class='Calnorex.Commons.Services.Commerce.BuyService'/>
  <object id='costCalculator' class='Calnorex.Game.Services.Stock.BuyableStockCostCalculator'/>
  <object id='tradeService' class='Calnorex.Commons.Services.Trades.TradeService'>
    <property name='Processors'>
      <list>
        <object class='Calnorex.Game.Services.Trades.Processors.GameUserStatTradeValueProcessor'/>
        <object class='Calnorex.Commons.Services.Trades.Processors.StockTradeValueProcessor'/>
        <object class='Calnorex.Commons.Services.Trades.Processors.BuyableStockTradeValueProcessor'/>
        <object class='Calnorex.Commons.Services.Trades.Processors.SpeedUpTradeValueProcessor'/>
      </list>
    </property>
  </object>
  <object id='userDao' class='Calnorex.Commons.Daos.Users.CacheUserDao'/>
  <object id='userService' class='Calnorex.Commons.Services.Users.UserService'/>
  <object id='credentialsDao' class='Calnorex.Commons.Daos.Socials.CacheCredentialsDao'/>
  <object id='socialService' class='Calnorex.Commons.Services.Socials.SocialService'/>
  <object id='storeAdapter' class='Calnorex.Commons.Services.Billing.Adapters.FakeStoreAdapter'/>
  <object id='calnorexPinAdapter' class='Calnorex.Game.Services.Billing.Adapters.GameCalnorexPinAdapter'/>
  <object id='billingService' class='Calnorex.Game.Services.Billing.GameBillingService'/>
  <object id='commandFacade' class='Calnorex.Game.Facades.Commands.GameCommandFacade'/>
  <object id='stockFacade' class='Calnorex.Game.Facades.Stocks.GameStockFacade'/>
  <object id='buyFacade' class='Calnorex.Game.Facades.Commerce.BuyFacade'/>
  <object id='shopFacade' class='Calnorex.Game.Facades.Shops.ShopFacade'/>
  <object id='billingFacade' class='Calnorex.Commons.Facades.Billing.BillingFacade'/>
  <object id='toolsFacade' class='Calnorex.Game.Facades.Tools.ToolsFacade'/>
</context>";

		/// <summary>
		/// One context per test, since xUnit builds a new class instance for every test.
		/// </summary>
		protected readonly Context context;

		protected EconomyTest()
		{
			// SettingsModel.Instance is shared static state, so every test starts by replacing it.
			SettingsModel.Instance = new SettingsModel();
			// Xp level 1 starts at 0 and level 2 at 50, so 50 Xp is the first value in level 2.
			SettingsModel.Instance.AddSettings(new StatSettings(new Dictionary<IStatUnit, IStatDefinition>
			{
				{ StatUnit.Coins, new SimpleStatDefinition(StatUnit.Coins, 0) },
				{ StatUnit.Credits, new SimpleStatDefinition(StatUnit.Credits, 0) },
				{ StatUnit.Xp, new LeveledStatDefinition(StatUnit.Xp, new[] { new LevelDefinition(1, 0, null), new LevelDefinition(2, 50, null) }, 0) },
			}));
			// DEFAULT is the only speed-up curve, one entry (0, 60) priced at one credit. The rice
			// field's accelerate action names it.
			var speedUp = new SpeedUpDefinition("DEFAULT");
			speedUp.AddEntry(0, 60, new UserStatTradeValue(StatUnit.Credits, 1));
			SettingsModel.Instance.AddSettings(new SpeedUpSettings(new Dictionary<string, SpeedUpDefinition> { { "DEFAULT", speedUp } }));
			// Rice costs 1 credit and the builder 3. The packs cost 2 credits for 50 rice and 6
			// for 200. The trailing map ties the Granary stock key to the GranaryLimit counter.
			SettingsModel.Instance.AddSettings(new ItemSettings(new Dictionary<int, ItemDefinition>
			{
				{ Rice, Bought(Stockable(Rice, "Rice"), 1) },
				{ RicePack, Pack(RicePack, 50, 2) },
				{ BigRicePack, Pack(BigRicePack, 200, 6) },
				{ Hammer, new ItemDefinition(Hammer, "Hammer") },
				{ Builder, Bought(new ItemDefinition(Builder, "Builder"), 3) },
				{ RiceField, RiceFieldDefinition() },
				{ ShopPack, ShopPackDefinition() },
			}, new Dictionary<string, int> { { Granary, GranaryLimit } }));
			// The limit definition carries 100, matching the counter inserted at the end of the
			// constructor.
			SettingsModel.Instance.AddSettings(new CounterSettings(new Dictionary<int, CounterDefinition>
			{
				{ GranaryLimit, new CounterDefinition(GranaryLimit, "granaryLimit", 100, null, null) }
			}));
			SettingsModel.Instance.AddSettings(new GridSettings(new Dictionary<int, GridDefinition>
			{
				{ 1, new GridDefinition(1, new Dimension(20, 20), Index2.Zero, null, null) }
			}));
			// Only Rice and Hammer get views, and only the hammer's tag set holds "Tool".
			var resource = new ViewTypeDefinition("resource", "Resources/", null);
			SettingsModel.Instance.AddSettings(new ViewSettings(new Dictionary<int, ViewDefinition>
			{
				{ Rice, new ViewDefinition(Rice, "Rice", resource, 0, null, "items", "rice", null, false, 1, new HashSet<string>(), null) },
				{ Hammer, new ViewDefinition(Hammer, "Hammer", resource, 0, null, "items", "hammer", null, false, 1, new HashSet<string> { "Tool" }, null) }
			}, new Dictionary<string, ViewStatDefinition> { { "credits", new ViewStatDefinition("credits", "gem", "hud") } }));
			// Loads only after all the settings above are installed. The grid and counter are then
			// written through DAOs taken from the loaded context.
			context = Load(Definitions);
			// Grid 1 from the settings, placed at the origin, with one rectangle covering all 20
			// by 20 tiles.
			IGrid grid = context.GetObject<GridFactory>("gridFactory").CreateGrid(1, Index2.Zero, new[] { new Rectangle(0, 0, 20, 20) });
			context.GetObject<IGridDao>("gridDao").Insert(grid);
			// The counter starts full at 100.
			context.GetObject<ICounterDao>("counterDao").Insert(new Counter(new CounterDefinition(GranaryLimit, "granaryLimit", 100, null, null), 100));
		}

		/// <summary>
		/// The player's stats and stock as the world gives them.
		/// </summary>
		protected void World(int credits, int rice)
		{
			// Gives only credits, coins and Xp. Xp uses the leveled definition from the settings,
			// so its levels follow the 0 and 50 thresholds.
			var stats = new UserStats();
			stats.AddStat(new SimpleStat(new SimpleStatDefinition(StatUnit.Credits, 0), credits));
			stats.AddStat(new SimpleStat(new SimpleStatDefinition(StatUnit.Coins, 0), 0));
			stats.AddStat(new LeveledStat(SettingsModel.Instance.GetSettings<StatSettings>().GetDefinition<LeveledStatDefinition>(StatUnit.Xp), 0));
			context.GetObject<IUserStatsDao>("userStatsDao").Insert(stats);
			// A single stock row, for Rice, at the given quantity.
			context.GetObject<IStockDao>("stockDao").Insert(new CounterStockedItem(Rice, rice));
		}

		protected int Credits
		{
			get { return context.GetObject<IUserStatsDao>("userStatsDao").Get().GetStat<IStat>(StatUnit.Credits).Value; }
		}

		protected int RiceInStock
		{
			get { return context.GetObject<IStockDao>("stockDao").GetStockedItem(Rice).Quantity; }
		}

		/// <summary>
		/// Places the rice field in a state since the given time, as the world's load does.
		/// </summary>
		protected Item PlaceRiceField(int id, int stateId, DateTime since)
		{
			// The state id goes in as a long and the since time as a timestamp, under the keys
			// Stateful defines.
			var info = new Dictionary<string, object> { { Stateful.StateKey, (long)stateId }, { Stateful.SinceKey, DateTimeHelper.GetTimestamp(since) } };
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			// x = id * 4 spaces the fields apart: id 1 lands at (4, 0) and id 2 at (8, 0), each
			// with a 2 by 2 footprint. Ids 0 to 4 keep it inside the 20-wide grid.
			Item item = factory.CreateRawItem(id, RiceField, new TilePosition(id * 4, 0), info);
			// The raw item is written to the item DAO and placed on grid 1 before InitializeItem
			// runs. The initialized item is what the caller gets back.
			context.GetObject<IItemDao>("itemDao").Insert(item);
			context.GetObject<IGridDao>("gridDao").Get(1).AddItemAt(item, item.Position);
			return factory.InitializeItem(item);
		}

		protected static string StateOf(Item item)
		{
			// Gives the name of the last state recorded on the item, such as "Ready" or
			// "Upgrading".
			return item.GetCapability<IStateful>().LastKnownState.Name;
		}

		private static ItemDefinition Stockable(int code, string name)
		{
			var definition = new ItemDefinition(code, name);
			// Stocked under the Granary key, which the item settings tie to the 100-rice limit
			// counter.
			definition.AddCapability(new Stockable(Granary, 1));
			return definition;
		}

		/// <summary>
		/// Bought for so many credits by its default buy method.
		/// </summary>
		private static ItemDefinition Bought(ItemDefinition definition, int credits)
		{
			var buyable = new Buyable();
			// A buy method built with no name is the default one.
			buyable.AddBuyMethod(new BuyMethod() { Cost = new UserStatTradeValue(StatUnit.Credits, credits) });
			definition.AddCapability(buyable);
			return definition;
		}

		/// <summary>
		/// A pack of rice ("RiceResource"): bought for credits by the "resource" method, it gives
		/// its rice when used up.
		/// </summary>
		private static ItemDefinition Pack(int code, int rice, int credits)
		{
			var definition = new ItemDefinition(code, "RicePack");
			// Both packs carry the "RiceResource" tag. Consuming one gives its rice with the Exact
			// strategy.
			definition.AddCapability(new Taggable(new[] { "RiceResource" }));
			definition.AddCapability(new Consumable(new StockTradeValue(Rice, rice, StockStrategy.Exact)));
			var buyable = new Buyable();
			// Priced through the "resource" method rather than the default one.
			buyable.AddBuyMethod(new BuyMethod("resource") { Cost = new UserStatTradeValue(StatUnit.Credits, credits) });
			definition.AddCapability(buyable);
			return definition;
		}

		/// <summary>
		/// A pack of the shop: 5 credits for 20 rice.
		/// </summary>
		private static ItemDefinition ShopPackDefinition()
		{
			var definition = new ItemDefinition(ShopPack, "RiceChest");
			definition.AddCapability(new Taggable(new[] { "ShopPack" }));
			definition.AddCapability(new Consumable(new StockTradeValue(Rice, 20, StockStrategy.Exact)));
			// Bought adds a default buy method at 5 credits.
			return Bought(definition, 5);
		}

		/// <summary>
		/// Producing (1) is Ready (2) after a minute; "press" gives 10 rice. "upgrade" costs 100
		/// rice and takes it to Upgrading (3), done after an hour or at once by "accelerate", which
		/// costs a speed-up; then UpgradeReady (4).
		/// </summary>
		private static ItemDefinition RiceFieldDefinition()
		{
			// State ids 1 to 4 are the values PlaceRiceField takes as stateId.
			var producing = new StatefulStateDefinition(1, "Producing", null, null);
			var ready = new StatefulStateDefinition(2, "Ready", null, null);
			var upgrading = new StatefulStateDefinition(3, "Upgrading", null, null);
			var upgradeReady = new StatefulStateDefinition(4, "UpgradeReady", null, null);
			// Timed and unnamed: after 60 seconds in Producing, the field moves to Ready without
			// any action.
			producing.AddTransition(Transition(null, producing, ready, 60));
			// The upgrade action's cost is 100 rice; press below has no cost and rewards 10 rice.
			producing.AddAction(new StateActionDefinition("upgrade", false, 0, null, new StockTradeValue(Rice, 100, StockStrategy.Exact), null, null));
			producing.AddTransition(Transition("upgrade", producing, upgrading, 0));
			ready.AddAction(new StateActionDefinition("press", false, 0, null, null, new StockTradeValue(Rice, 10, StockStrategy.Exact), null));
			ready.AddTransition(Transition("press", ready, producing, 0));
			// The accelerate action is priced as a speed-up on the DEFAULT curve rather than a
			// fixed amount.
			upgrading.AddAction(new StateActionDefinition("accelerate", false, 0, null, new SpeedUpTradeValue("DEFAULT", false, null), null, null));
			upgrading.AddTransition(Transition("accelerate", upgrading, upgradeReady, 0));
			// Upgrading has two exits to UpgradeReady: accelerate takes it there at once, or it
			// moves on its own after 3600 seconds.
			upgrading.AddTransition(Transition(null, upgrading, upgradeReady, 3600));
			var definition = new ItemDefinition(RiceField, "RiceField");
			definition.AddCapability(new Taggable(new[] { "producer" }));
			// A 2 by 2 collision map of building tiles.
			definition.AddCapability(new PlaceableDefinition(new CollisionMap(2, 2, new TileCollision("building", new string[0], 1, false)), true, false, false));
			definition.AddCapability(new StatefulDefinition(new[] { producing, ready, upgrading, upgradeReady }));
			return definition;
		}

		private static TransitionDefinition Transition(string name, StatefulStateDefinition from, StatefulStateDefinition to, int seconds)
		{
			// A positive time adds an elapsed-time condition. Zero gives an empty list, for
			// transitions that fire only on their named action.
			var conditions = seconds > 0 ? new ITransitionCondition[] { new ElapsedTimeTransitionCondition(seconds) } : new ITransitionCondition[0];
			// Wraps the conditions in an and-composite, so all of them must hold.
			return new TransitionDefinition(name, from, to, new CompositeAndTransitionCondition(conditions), false, null, null, null, null);
		}
	}
}
