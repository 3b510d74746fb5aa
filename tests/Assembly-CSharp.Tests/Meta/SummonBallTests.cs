/*
 * Checks the summon ball shrine. A shrine placed in a state that is waiting for a selection lets
 * the selection command draw an offer of three summon balls. The offer raises an event, lasts
 * about a day, and gives way to a new pending selection once the shrine's state is brought forward
 * past that day. The constructor parses the item, grid and view settings, loads a context whose
 * trade service is MetaTest.Rewards, and stores grid 1. PlaceShrine then adds a shrine in a chosen
 * state and entry time, and the test drives the command and the state service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Utils;
using Calnorex.Game.Backend.Commands.Impl;
using Calnorex.Game.Events.SummonBalls;
using Calnorex.Game.Services.SummonBalls;
using Calnorex.Game.Settings.Parsers;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The summon ball shrine of the shipped town and its offers, drawn by the game's command.
	/// </summary>
	public class SummonBallTests : MetaTest
	{
		/// <summary>
		/// The trade service here is MetaTest.Rewards, so drawing an offer costs nothing. The
		/// selection command is not a singleton and is built anew each time it is requested.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='itemDao' class='Calnorex.Commons.Daos.Items.CacheItemDao'/>
  <object id='rackDao' class='Calnorex.Commons.Daos.Racks.CacheRackDao'/>
  <object id='gridDao' class='Calnorex.Commons.Daos.Grids.CacheGridDao'/>
  <object id='gridFactory' class='Calnorex.Game.Models.Grids.Factories.GameGridFactory'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='itemService' class='Calnorex.Commons.Services.Items.ItemService'/>
  <object id='itemFactory' class='Calnorex.Commons.Services.Items.ItemFactory'/>
  <object id='stateService' class='Calnorex.Commons.Services.States.StateService'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'/>
  <object id='timerManager' class='Calnorex.Commons.Daemons.Timers.TimerManager'/>
  <object id='tradeService' class='AssemblyCSharp.Tests.Meta.MetaTest+Rewards'/>
  <object id='summonBallService' class='Calnorex.Game.Services.SummonBalls.SummonBallService'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.SelectSummonBallsCommand' singleton='false'/>
</context>";

		/// <summary>
		/// Item code of the shrine that PlaceShrine creates.
		/// </summary>
		private const int Shrine = 2301;

		private readonly Context context;
		private readonly SummonBallService summonBalls;

		public SummonBallTests()
		{
			// No mappers are overridden here, unlike in the hero test. Only the item, grid and
			// view settings are parsed.
			LoadSettings(new GameItemSettingsParser("Data/item-config"), new GridSettingsParser("Data/grid-config"), new ViewSettingsParser("Data/view-config"));
			context = Load(Definitions);
			IGrid grid = context.GetObject<GridFactory>("gridFactory").CreateGrid(1, Index2.Zero, new[] { new Rectangle(0, 0, 40, 40) });
			context.GetObject<IGridDao>("gridDao").Insert(grid);
			summonBalls = context.GetObject<SummonBallService>("summonBallService");
		}

		/// <summary>
		/// Creates a shrine at tile (20, 20) in state stateId, entered at since. Like the hero
		/// test's altar, it is stored, placed on grid 1 and only then initialized. Calling it twice
		/// without removing the first shrine from the grid would leave two shrines placed.
		/// </summary>
		private void PlaceShrine(int stateId, DateTime since)
		{
			var info = new Dictionary<string, object> { { Stateful.StateKey, (long)stateId }, { Stateful.SinceKey, DateTimeHelper.GetTimestamp(since) } };
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			Item shrine = factory.CreateRawItem(14, Shrine, new TilePosition(20, 20), info);
			context.GetObject<IItemDao>("itemDao").Insert(shrine);
			context.GetObject<IGridDao>("gridDao").Get(1).AddItemAt(shrine, shrine.Position);
			factory.InitializeItem(shrine);
		}

		/// <summary>
		/// A pending shrine draws an offer of the three summon balls, heard as a selection, which
		/// lasts a day; an offer a day old is pending again.
		/// </summary>
		[Fact]
		public void ThePendingShrineDrawsAnOfferThatLastsADay()
		{
			// State 1, entered now, is a state in which the service reports a pending selection.
			PlaceShrine(1, DateTime.Now);
			Assert.True(summonBalls.IsEnabled());
			Assert.True(summonBalls.IsPendingSelection());
			// Stays null unless a SelectSummonBallsEventArgs event is dispatched after the handler
			// below is added.
			IEnumerable<int> heard = null;
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<SelectSummonBallsEventArgs>((sender, args) => heard = args.SelectedBalls);

			// Resolved by type with no id. Because the command is not a singleton, this is a fresh
			// instance.
			Assert.True(context.GetObject<SelectSummonBallsCommand>().Execute().Success);

			Assert.False(summonBalls.IsPendingSelection());
			// Sorted before comparing, because only the set of three codes is fixed here, not the
			// order in which they were drawn.
			Assert.Equal(new[] { 2401, 2402, 2403 }, summonBalls.GetSummonBalls().OrderBy(code => code));
			// Not sorted: the event must carry the balls in the same order the service reports
			// them.
			Assert.Equal(summonBalls.GetSummonBalls(), heard);
			// The lower bound allows up to 0.1 hours, about six minutes, to pass between drawing
			// the offer and reading the remaining time.
			Assert.InRange(summonBalls.GetRemainingTime().Value.TotalHours, 23.9, 24);

			// The current shrine is taken off the grid before a new one is placed, so the
			// service's holder item becomes the new shrine.
			context.GetObject<IGridDao>("gridDao").Get(1).RemoveItem(summonBalls.GetHolderItem());
			// State 2 entered two days ago, which is longer than the one-day offer.
			// UpdateToCurrentState then moves the shrine's state forward from that time, after
			// which a selection is pending again.
			PlaceShrine(2, DateTime.Now.AddDays(-2));
			context.GetObject<IStateService>("stateService").UpdateToCurrentState(summonBalls.GetHolderItem());
			Assert.True(summonBalls.IsPendingSelection());
		}
	}
}
