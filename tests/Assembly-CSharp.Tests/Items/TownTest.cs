using System;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.States;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Grids;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils;

namespace AssemblyCSharp.Tests.Items
{
	/// <summary>
	/// A small town built as the backend service builds the world: the item model's objects
	/// come from the context, wired as the game's definitions wire them, with a trade service
	/// that keeps the player's gems and records what was paid and given.
	/// </summary>
	public abstract class TownTest : CoreTest
	{
		public const int TownHall = 2001;
		public const int Farm = 1101;
		public const int FarmLevel2 = 1102;

		/// <summary>
		/// The item model's part of the game's context, with the trade service standing in for
		/// the economy's.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='itemDao' class='Calnorex.Commons.Daos.Items.CacheItemDao'/>
  <object id='rackDao' class='Calnorex.Commons.Daos.Racks.CacheRackDao'/>
  <object id='gridDao' class='Calnorex.Commons.Daos.Grids.CacheGridDao'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='itemService' class='Calnorex.Commons.Services.Items.ItemService'/>
  <object id='rackService' class='Calnorex.Commons.Services.Racks.RackService'/>
  <object id='gridService' class='Calnorex.Game.Service.Grid.GameGridService'/>
  <object id='gridFactory' class='Calnorex.Game.Models.Grids.Factories.GameGridFactory'/>
  <object id='itemFactory' class='Calnorex.Commons.Services.Items.ItemFactory'/>
  <object id='stateService' class='Calnorex.Commons.Services.States.StateService'/>
  <object id='timerManager' class='Calnorex.Commons.Daemons.Timers.TimerManager'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'>
    <property name='Checkers'>
      <list>
        <object class='Calnorex.Commons.Services.Locks.Checkers.StateCounterUnlockConditionChecker'/>
      </list>
    </property>
  </object>
  <object id='tradeService' class='AssemblyCSharp.Tests.Items.TownTest+Gems'/>
  <object id='commandFacade' class='Calnorex.Game.Facades.Commands.GameCommandFacade'/>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
</context>";

		/// <summary>
		/// The player's gems: a cost in gems is paid from them; a reward is given.
		/// </summary>
		public class Gems : ITradeService
		{
			public int Amount = 10;
			public readonly List<ITradeValue> Paid = new List<ITradeValue>();
			public readonly List<ITradeValue> Given = new List<ITradeValue>();

			public IEnumerable<CostStatus> GetCostsStatus(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				yield return new CostStatus(value, Math.Max(0, ((Gem)value).Quantity - Amount));
			}

			public IEnumerable<ITradeValue> GetCostValues(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				yield return value;
			}

			public IEnumerable<ITradeValue> ProcessCost(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				Amount -= ((Gem)value).Quantity;
				Paid.Add(value);
				yield return value;
			}

			public IEnumerable<ITradeValue> GetRewardValues(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				yield return value;
			}

			public IEnumerable<ITradeValue> ProcessReward(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				Amount += ((Gem)value).Quantity;
				Given.Add(value);
				yield return value;
			}

			public IEnumerable<T> GetTradeValues<T>(ITradeValue value, string category = null) where T : ITradeValue
			{
				return GetTradeValues<T>(new[] { value }, category);
			}

			public IEnumerable<T> GetTradeValues<T>(IEnumerable<ITradeValue> values, string category = null) where T : ITradeValue
			{
				foreach (ITradeValue value in values)
				{
					if (value is T)
					{
						yield return (T)value;
					}
				}
			}
		}

		public class Gem : ITradeValue
		{
			public Gem(int quantity)
			{
				Quantity = quantity;
			}

			public int Quantity { get; private set; }
			public string Name { get { return "gems"; } }
			public string Category { get { return null; } }
			public Lock Lock { get { return null; } }
		}

		protected readonly Context context;
		protected readonly Gems gems;

		protected TownTest()
		{
			SettingsModel.Instance = new SettingsModel();
			SettingsModel.Instance.AddSettings(new ItemSettings(new Dictionary<int, ItemDefinition>
			{
				{ TownHall, Building(TownHall, "TownHall", "townhall", TownHallStates()) },
				{ Farm, Building(Farm, "Farm", "farm", FarmStates(UpgradeLock())) },
				{ FarmLevel2, Building(FarmLevel2, "Farm", "farm", FarmStates(null)) },
			}, null));
			SettingsModel.Instance.AddSettings(new GridSettings(new Dictionary<int, GridDefinition>
			{
				{ 1, new GridDefinition(1, new Dimension(20, 20), Index2.Zero, null, null) }
			}));
			SettingsModel.Instance.AddSettings(new ViewSettings(new Dictionary<int, ViewDefinition>(), new Dictionary<string, ViewStatDefinition>()));
			context = Load(Definitions);
			gems = context.GetObject<Gems>("tradeService");
			IGrid grid = context.GetObject<GridFactory>("gridFactory").CreateGrid(1, Index2.Zero, new[] { new Rectangle(0, 0, 20, 20) });
			context.GetObject<IGridDao>("gridDao").Insert(grid);
		}

		/// <summary>
		/// Places an item as the world's load does, its state starting since the given time.
		/// </summary>
		protected Item Place(int id, int code, int x, int y, int stateId, DateTime since)
		{
			var info = new Dictionary<string, object> { { Stateful.StateKey, (long)stateId }, { Stateful.SinceKey, DateTimeHelper.GetTimestamp(since) } };
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			Item item = factory.CreateRawItem(id, code, new TilePosition(x, y), info);
			context.GetObject<IItemDao>("itemDao").Insert(item);
			context.GetObject<IGridDao>("gridDao").Get(1).AddItemAt(item, item.Position);
			return factory.InitializeItem(item);
		}

		private static ItemDefinition Building(int code, string name, string tag, StatefulDefinition states)
		{
			var definition = new ItemDefinition(code, name);
			definition.AddCapability(new Taggable(new[] { tag }));
			definition.AddCapability(new PlaceableDefinition(new CollisionMap(2, 2, new TileCollision("building", new string[0], 1, false)), true, false, false));
			definition.AddCapability(states);
			return definition;
		}

		/// <summary>
		/// The town hall only waits; its level is a counter.
		/// </summary>
		private static StatefulDefinition TownHallStates()
		{
			return new StatefulDefinition(new[] { new StatefulStateDefinition(1, "Waiting", null, new List<string> { "level" }) });
		}

		/// <summary>
		/// Producing (1) is Ready (2) after a minute; "press" gives a gem and produces again. An
		/// upgradable farm's "upgrade" costs 4 gems and takes it to Upgrading (3), done after an
		/// hour or at once for 2 gems ("accelerate"); pressing UpgradeReady (4) adds one to its
		/// level, and in Level (5) it becomes the next level's farm, which keeps the level.
		/// </summary>
		private static StatefulDefinition FarmStates(Lock upgradeLock)
		{
			var producing = new StatefulStateDefinition(1, "Producing", null, null);
			var ready = new StatefulStateDefinition(2, "Ready", null, null);
			var upgrading = new StatefulStateDefinition(3, "Upgrading", null, null);
			var upgradeReady = new StatefulStateDefinition(4, "UpgradeReady", null, null);
			var level = new StatefulStateDefinition(5, "Level", FarmLevel2, new List<string> { "level" });
			producing.AddTransition(Transition(null, producing, ready, 60));
			ready.AddAction(new StateActionDefinition("press", false, 0, null, null, new Gem(1), null));
			ready.AddTransition(Transition("press", ready, producing, 0));
			if (upgradeLock == null)
			{
				return new StatefulDefinition(new[] { producing, ready });
			}
			producing.AddAction(new StateActionDefinition("upgrade", false, 0, upgradeLock, new Gem(4), null, null));
			producing.AddTransition(Transition("upgrade", producing, upgrading, 0));
			upgrading.AddAction(new StateActionDefinition("accelerate", false, 0, null, new Gem(2), null, null));
			upgrading.AddTransition(Transition("accelerate", upgrading, upgradeReady, 0));
			upgrading.AddTransition(Transition(null, upgrading, upgradeReady, 3600));
			var levelUp = new StateCounters();
			levelUp.SetValue("level", 1);
			upgradeReady.AddAction(new StateActionDefinition("press", false, 0, null, null, null, levelUp));
			upgradeReady.AddTransition(Transition("press", upgradeReady, level, 0));
			return new StatefulDefinition(new[] { producing, ready, upgrading, upgradeReady, level });
		}

		/// <summary>
		/// The farm's upgrade is open once the town hall has reached level 1.
		/// </summary>
		private static Lock UpgradeLock()
		{
			var upgradeLock = new Lock(-1);
			upgradeLock.AddUnlockCondition(new StateCounterUnlockCondition(ItemScope.Grid, 1, null, new HashSet<string> { "townhall" }, Quantification.All,
				"level", 1, null, new RelationalOperator<int>(OperatorType.Ge)));
			return upgradeLock;
		}

		/// <summary>
		/// A transition taken by the action of its name, or after some seconds in the state.
		/// </summary>
		private static TransitionDefinition Transition(string name, StatefulStateDefinition from, StatefulStateDefinition to, int seconds)
		{
			var conditions = seconds > 0 ? new ITransitionCondition[] { new ElapsedTimeTransitionCondition(seconds) } : new ITransitionCondition[0];
			return new TransitionDefinition(name, from, to, new CompositeAndTransitionCondition(conditions), false, null, null, null, null);
		}
	}
}
