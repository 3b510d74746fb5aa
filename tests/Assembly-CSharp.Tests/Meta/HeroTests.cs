/*
 * Sets up a small town with one altar item and checks that the hero facade can buy and equip an
 * item and that the user facade can rename the player. The constructor works in a fixed order. It
 * swaps in the game's mappers, parses the shipped settings, builds the object context and stores a
 * grid. It then stores the user's stats, and finally creates, stores, places and initializes the
 * altar. The single test then drives the purchase, the equipping and the nickname changes through
 * the facades and reads the results back from the stats DAO and the facades.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Daos.Stats;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Settings.Parsers;
using Calnorex.Game.Settings.Parsers.Mappers.Trades;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The hero at the shogun altar of the shipped town: his gear bought and worn through the hero
	/// facade and the game's commands, and the player's name set from his customization.
	/// </summary>
	public class HeroTests : MetaTest
	{
		/// <summary>
		/// Object context read by Load. Each id becomes one shared instance that other objects and
		/// the test look up. The three command classes marked singleton='false' are built anew each
		/// time they are requested. The trade service is given a user-stat processor and a stock
		/// processor, so buying can take coins from the user stats and add the bought item to
		/// stock.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Game.Services.Commands.GameCommandService'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.BuyStockedItemsCommand' singleton='false'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.SetHeroEquipmentsCommand' singleton='false'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.SetNicknameCommand' singleton='false'/>
  <object id='itemDao' class='Calnorex.Commons.Daos.Items.CacheItemDao'/>
  <object id='gridDao' class='Calnorex.Commons.Daos.Grids.CacheGridDao'/>
  <object id='gridFactory' class='Calnorex.Game.Models.Grids.Factories.GameGridFactory'/>
  <object id='itemService' class='Calnorex.Commons.Services.Items.ItemService'/>
  <object id='itemFactory' class='Calnorex.Commons.Services.Items.ItemFactory'/>
  <object id='stateService' class='Calnorex.Commons.Services.States.StateService'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'/>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
  <object id='userStatsDao' class='Calnorex.Commons.Daos.Stats.CacheUserStatsDao'/>
  <object id='stockDao' class='Calnorex.Commons.Daos.Stocks.CacheStockDao'/>
  <object id='userStatsService' class='Calnorex.Commons.Services.Stats.UserStatsService'/>
  <object id='stockService' class='Calnorex.Commons.Services.Stocks.StockService'/>
  <object id='buyService' class='Calnorex.Commons.Services.Commerce.BuyService'/>
  <object id='tradeService' class='Calnorex.Commons.Services.Trades.TradeService'>
    <property name='Processors'>
      <list>
        <object class='Calnorex.Game.Services.Trades.Processors.GameUserStatTradeValueProcessor'/>
        <object class='Calnorex.Commons.Services.Trades.Processors.StockTradeValueProcessor'/>
      </list>
    </property>
  </object>
  <object id='commandFacade' class='Calnorex.Game.Facades.Commands.GameCommandFacade'/>
  <object id='trackingService' class='Calnorex.Commons.Services.Tracking.TrackingService'/>
  <object id='userInfoDao' class='Calnorex.Game.Daos.Users.CacheUserInfoDao'/>
  <object id='userInfoService' class='Calnorex.Game.Services.Users.UserInfoService'/>
  <object id='userFacade' class='Calnorex.Game.Facades.Users.UserFacade'/>
  <object id='heroService' class='Calnorex.Game.Services.Heroes.HeroService'/>
  <object id='heroFacade' class='Calnorex.Game.Facades.Heroes.HeroFacade'/>
</context>";

		/// <summary>
		/// Item code of the altar placed in the constructor.
		/// </summary>
		private const int Altar = 1501;
		/// <summary>
		/// Item code of the equipment the test buys and equips, matched against the codes the hero
		/// facade reports.
		/// </summary>
		private const int Katana = 6601;

		private readonly Context context;

		public HeroTests()
		{
			// The overrides must come before LoadSettings, because the parsers run inside that
			// call and map rewards and user-stat trade values with whatever mapper is registered
			// at that moment.
			MapperFactory.Override<RewardMapper>(new GameRewardMapper());
			MapperFactory.Override<UserStatTradeValueMapper>(new GameUserStatTradeValueMapper());
			// LoadSettings replaces the global settings model. Everything below depends on it,
			// including the stat definitions looked up for the user's stats.
			LoadSettings(new GameGeneralSettingsParser("Data/general-config"), new ViewSettingsParser("Data/view-config"),
				new GameItemSettingsParser("Data/item-config"), new GridSettingsParser("Data/grid-config"), new CombatViewSettingsParser("Data/combat-view-config"), new CombatSettingsParser("Data/combat-config"));
			context = Load(Definitions);
			// Grid 1, anchored at the origin and covering a 40 by 40 tile rectangle. It is stored
			// in the grid DAO so that services resolved from the context can reach it.
			IGrid grid = context.GetObject<GridFactory>("gridFactory").CreateGrid(1, Index2.Zero, new[] { new Rectangle(0, 0, 40, 40) });
			context.GetObject<IGridDao>("gridDao").Insert(grid);
			// The player starts with 50 coins and no hero XP. The test later expects 20 coins
			// left, so buying the katana must take 30.
			var stats = new UserStats();
			StatSettings statSettings = SettingsModel.Instance.GetSettings<StatSettings>();
			stats.AddStat(new SimpleStat(statSettings.GetDefinition<SimpleStatDefinition>(StatUnit.Coins), 50));
			stats.AddStat(new LeveledStat(statSettings.GetDefinition<LeveledStatDefinition>(StatUnit.HeroXp), 0));
			context.GetObject<IUserStatsDao>("userStatsDao").Insert(stats);
			// The altar's saved state: state 4, entered now. The entry time is stored as a
			// timestamp from DateTimeHelper.
			var info = new Dictionary<string, object> { { Stateful.StateKey, 4L }, { Stateful.SinceKey, DateTimeHelper.GetTimestamp(DateTime.Now) } };
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			// The altar is first stored in the item DAO and placed on the grid at its own
			// position. Only then is it initialized, so initialization sees an item that is
			// already stored and placed.
			Item altar = factory.CreateRawItem(15, Altar, new TilePosition(10, 10), info);
			context.GetObject<IItemDao>("itemDao").Insert(altar);
			grid.AddItemAt(altar, altar.Position);
			factory.InitializeItem(altar);
		}

		/// <summary>
		/// The altar's popup offers the katana, which the player buys for his coins and then wears;
		/// the name he gives in the customization is kept, and an empty one refused.
		/// </summary>
		[Fact]
		public void TheHeroBuysAndWearsHisGearAndThePlayerIsRenamed()
		{
			HeroFacade hero = context.GetObject<HeroFacade>("heroFacade");
			Assert.True(hero.IsHeroReady());
			Assert.Contains(Katana, hero.GetVisibleEquipmentItems().Select(equipment => equipment.Code));
			// Left null until the purchase callback runs. If the callback is never called,
			// Assert.True on a null bool? fails instead of passing.
			bool? bought = null;

			// The result is asserted straight after this call, so the callback must run before
			// TryBuyEquipmentItem returns.
			hero.TryBuyEquipmentItem(Katana, success => bought = success);

			Assert.True(bought);
			Assert.True(hero.HasEquipmentItemInStock(Katana));
			// 50 starting coins minus the 30 the purchase took.
			Assert.Equal(20, context.GetObject<IUserStatsDao>("userStatsDao").Get().GetStat<IStat>(StatUnit.Coins).Value);
			Assert.True(hero.SetEquippedItems(new[] { Katana }).Success);
			Assert.True(hero.IsEquipmentEquipped(Katana));
			// Single fails unless the hero wears exactly one equipment item, so equipping the
			// katana must not leave anything else worn.
			Assert.Equal(Katana, hero.GetUserHero().Equipments.Single().Definition.Code);

			UserFacade user = context.GetObject<UserFacade>("userFacade");
			Assert.True(user.SetNickname("Kenji").Success);
			// An empty nickname is rejected, and the previously set name stays in place, as the
			// next line checks.
			Assert.False(user.SetNickname("").Success);
			Assert.Equal("Kenji", user.GetNickname());
		}
	}
}
