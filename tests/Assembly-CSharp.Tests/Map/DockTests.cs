/*
 * Checks buying ship equipment at the dock on top of the map's context. The constructor first puts
 * a dock item on the town's grid. The test then buys cannons: the purchase fails while coins are
 * short and succeeds after a coin reward. Last, it reads the ship's combat stats with the cannons
 * on.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Factories;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Trades;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Ships.Definitions;
using Xunit;

namespace AssemblyCSharp.Tests.Map
{
	public class DockTests : MapTest
	{
		public const int Dock = 2001;
		public const int BattleShip = 7000;
		public const int Cannons = 7101;

		public DockTests()
		{
			// The dock on the town's grid, as the world's load leaves it.
			IGrid grid = context.GetObject<GridFactory>("gridFactory").CreateGrid(1, Index2.Zero, new[] { new Rectangle(0, 0, 40, 40) });
			context.GetObject<IGridDao>("gridDao").Insert(grid);
			Item dock = context.GetObject<ItemFactory>("itemFactory").CreateItem(20, Dock, new TilePosition(0, 0), null);
			context.GetObject<IItemDao>("itemDao").Insert(dock);
			grid.AddItemAt(dock, dock.Position);
		}

		[Fact]
		public void EquippingTheShipAtTheDockPaysAndUpgradesIt()
		{
			ShipFacade facade = context.GetObject<ShipFacade>("shipFacade");
			Assert.Equal(BattleShip, facade.GetUserShipCode());
			Assert.Equal(new[] { Cannons, 7102 }, facade.GetAllEquipmentItems());
			Assert.Equal(50, facade.GetEquipmentItemCost(Cannons).quantity);

			bool? bought = null;
			// Too few coins: the purchase waits on the alerts that offer them.
			facade.TryBuyEquipmentItem(Cannons, done => bought = done);
			// A purchase that cannot go through does not call back at all, so bought stays null
			// rather than false.
			Assert.Null(bought);
			Assert.Empty(facade.GetEquippedItems());

			context.GetObject<ITradeService>("tradeService").ProcessReward(new UserStatTradeValue(StatUnit.Coins, 60), new BasicOperationContext());
			// With 60 coins the 50-coin cannons are bought, the callback gets true, and they
			// become the only equipment.
			facade.TryBuyEquipmentItem(Cannons, done => bought = done);
			Assert.True(bought);
			Assert.Equal(new[] { Cannons }, facade.GetEquippedItems());

			// The cannons' damage goes over the hull's; the enemy's ship keeps its own.
			ShipViewStatsDefinition stats = facade.GetShipViewStats(BattleShip);
			Assert.Equal(300, stats.Hp);
			Assert.Equal(30, stats.Weapons.First(weapon => weapon.Name == "leftWeapon").Damage.Item1);
			Assert.Equal(15, facade.GetShipViewStats(7001).Weapons.First().Damage.Item1);
		}
	}
}
