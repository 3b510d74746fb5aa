/*
 * Base for the map tests. Each instance loads the game's shipped settings files into a fresh
 * SettingsModel, then loads the map's context from Definitions with extra definitions spliced in.
 * Last, it puts one item per mission of the map into the rack DAO. Tests read services from
 * context and force a mission's saved state with SetState, while Run drives the settings parsers'
 * coroutines to their end without an engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos.Racks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Game.Settings.Parsers;
using Calnorex.Game.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;

namespace AssemblyCSharp.Tests.Map
{
	/// <summary>
	/// The game's shipped map settings and the map's part of its context, with the missions of the
	/// map in the player's rack as the world's load leaves them.
	/// </summary>
	public abstract class MapTest : CoreTest
	{
		/// <summary>
		/// Mission codes from the shipped map data; the derived tests rely on the camp revealing
		/// the castle when won, and on the tower's attack timing.
		/// </summary>
		public const int Camp = 10001;
		public const int Tower = 10002;
		public const int Castle = 10003;
		public const int ShipMission = 20001;

		/// <summary>
		/// The map's part of the game's context (Data/context.xml), with the item model and the
		/// economy it plays on.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='itemDao' class='Calnorex.Commons.Daos.Items.CacheItemDao'/>
  <object id='rackDao' class='Calnorex.Commons.Daos.Racks.CacheRackDao'/>
  <object id='gridDao' class='Calnorex.Commons.Daos.Grids.CacheGridDao'/>
  <object id='gridFactory' class='Calnorex.Game.Models.Grids.Factories.GameGridFactory'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='counterDao' class='Calnorex.Game.Daos.Counters.GameCacheCounterDao'/>
  <object id='counterService' class='Calnorex.Game.Services.Counters.GameCounterService'/>
  <object id='itemService' class='Calnorex.Commons.Services.Items.ItemService'/>
  <object id='rackService' class='Calnorex.Commons.Services.Racks.RackService'/>
  <object id='gridService' class='Calnorex.Game.Service.Grid.GameGridService'/>
  <object id='itemFactory' class='Calnorex.Commons.Services.Items.ItemFactory'/>
  <object id='stateService' class='Calnorex.Commons.Services.States.StateService'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'/>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
  <object id='userStatsDao' class='Calnorex.Commons.Daos.Stats.CacheUserStatsDao'/>
  <object id='stockDao' class='Calnorex.Commons.Daos.Stocks.CacheStockDao'/>
  <object id='userStatsService' class='Calnorex.Commons.Services.Stats.UserStatsService'/>
  <object id='stockService' class='Calnorex.Commons.Services.Stocks.StockService'/>
  <object id='tradeService' class='Calnorex.Commons.Services.Trades.TradeService'>
    <property name='Processors'>
      <list>
        <object class='Calnorex.Game.Services.Trades.Processors.GameUserStatTradeValueProcessor'/>
        <object class='Calnorex.Commons.Services.Trades.Processors.CounterTradeValueProcessor'/>
        <object class='Calnorex.Game.Services.Trades.Processors.DiscoverTradeValueProcessor'/>
        <object class='Calnorex.Game.Services.Trades.Processors.LeaveTradeValueProcessor'/>
      </list>
    </property>
  </object>
  <object id='buyService' class='Calnorex.Commons.Services.Commerce.BuyService'/>
  <object id='commandFacade' class='Calnorex.Game.Facades.Commands.GameCommandFacade'/>
  <object id='buyFacade' class='Calnorex.Game.Facades.Commerce.BuyFacade'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Game.Services.Commands.GameCommandService'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.BuyMissionCommand' singleton='false'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.SetShipEquipmentsCommand' singleton='false'/>
  <object id='shipService' class='Calnorex.Game.Services.Ships.ShipService'/>
  <object id='shipFacade' class='Calnorex.Game.Facades.Ships.ShipFacade'/>
  <object id='mapService' class='Calnorex.Game.Services.Maps.MapService' init-method='Init'/>
  <object id='mapFacade' class='Calnorex.Game.Facades.Maps.MapFacade'/>
  <object id='reportDao' class='Calnorex.Game.Daos.Reports.CacheReportDao'/>
  <object id='reportService' class='Calnorex.Game.Services.Reports.ReportService'/>
  <object id='noticeDao' class='Calnorex.Commons.Daos.Notices.CacheNoticeDao'/>
  <object id='noticeService' class='Calnorex.Commons.Services.Notices.NoticeService'/>
  <object id='unitService' class='Calnorex.Game.Services.Units.UnitService'/>
</context>";

		/// <summary>
		/// Loaded by the constructor, with the map's objects and any a derived class passes in.
		/// </summary>
		protected readonly Context context;

		protected MapTest() : this(string.Empty)
		{
		}

		/// <summary>
		/// The map's part of the context with the definitions given beside it.
		/// </summary>
		protected MapTest(string more)
		{
			// Settings are read before the context is loaded, and each instance replaces
			// SettingsModel.Instance, so no test sees settings left by another.
			LoadSettings(new CounterSettingsParser("Data/counter-config"), new GameGeneralSettingsParser("Data/general-config"),
				new ViewSettingsParser("Data/view-config"), new GameItemSettingsParser("Data/item-config"),
				new GridSettingsParser("Data/grid-config"), 				new MapSettingsParser("Data/maps-config"), new MapViewSettingsParser("Data/mission-view-config"),
				new SeaCombatViewSettingsParser("Data/seacombat-view-config"));
			// more goes just before the closing tag, so it must be bare object elements; an empty
			// string leaves Definitions as it is.
			context = Load(Definitions.Replace("</context>", more + "</context>"));
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			foreach (MissionDefinition mission in SettingsModel.Instance.GetSettings<MapSettings>().GetMissions())
			{
				// One rack item per mission, made from the mission's ItemId and code with no state
				// info; SetState later replaces one of these by ItemId.
				context.GetObject<IRackDao>("rackDao").Insert(factory.CreateItem(mission.ItemId, mission.Code, null));
			}
		}

		/// <summary>
		/// Reads the shipped settings files of the map, with what they read (counters, stats,
		/// views and items), as the settings loading task does.
		/// </summary>
		private static void LoadSettings(params ISettingsParser[] parsers)
		{
			SettingsModel.Instance = new SettingsModel();
			// Lock, link and time machine settings are added empty first, alongside what the
			// parsers fill in.
			SettingsModel.Instance.AddSettings(new LockSettings());
			SettingsModel.Instance.AddSettings(new LinkSettings());
			SettingsModel.Instance.AddSettings(new TimeMachineSettings());
			// The game's reward and user stat mappers replace the common ones before any parser
			// runs, so trade values in the files are read with them.
			MapperFactory.Override<RewardMapper>(new GameRewardMapper());
			MapperFactory.Override<UserStatTradeValueMapper>(new GameUserStatTradeValueMapper());
			// All parsers share one ParserContext held for the whole batch; the finally block
			// clears it even if a parser throws.
			ParserContextHolder.Context = new ParserContext();
			try
			{
				foreach (ISettingsParser parser in parsers)
				{
					Run(parser.Execute());
				}
			}
			finally
			{
				ParserContextHolder.Context = null;
			}
		}

		/// <summary>
		/// Puts the mission in the state of that id, since the time given, as a world saved then
		/// would have it.
		/// </summary>
		protected void SetState(int code, int stateId, DateTime since)
		{
			SetState(context, code, stateId, since);
		}

		/// <summary>
		/// Static and taking the context, so it can be used without a MapTest instance.
		/// </summary>
		internal static void SetState(Context context, int code, int stateId, DateTime since)
		{
			MissionDefinition mission = SettingsModel.Instance.GetSettings<MapSettings>().GetMission(code);
			// The state id is stored as a long and the time as a DateTimeHelper timestamp, under
			// Stateful's keys, so the new item starts in that state from that time.
			var info = new Dictionary<string, object> { { Stateful.StateKey, (long)stateId }, { Stateful.SinceKey, DateTimeHelper.GetTimestamp(since) } };
			Item item = context.GetObject<ItemFactory>("itemFactory").CreateItem(mission.ItemId, code, null, info);
			IRackDao rack = context.GetObject<IRackDao>("rackDao");
			// Deleting by ItemId first drops the mission's current rack item, so the rack holds
			// only the new one.
			rack.Delete(mission.ItemId);
			rack.Insert(item);
		}

		/// <summary>
		/// Runs a coroutine to its end, with the coroutines it yields, as the engine does.
		/// </summary>
		protected static void Run(IEnumerator steps)
		{
			// Runs depth first: a yielded IEnumerator is run to its end before the outer one goes
			// on. Any other yielded value is passed over at once, so no time passes between steps.
			while (steps.MoveNext())
			{
				if (steps.Current is IEnumerator)
				{
					Run((IEnumerator)steps.Current);
				}
			}
		}
	}
}
