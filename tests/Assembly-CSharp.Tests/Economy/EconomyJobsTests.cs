using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Rules;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Facades.Billing;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Daos.Stocks;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Billing;
using Calnorex.Commons.Services.Billing.Adapters;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Shops;
using Calnorex.Game.Facades.Tools;
using Calnorex.Game.Models.Shops;
using Xunit;

namespace AssemblyCSharp.Tests.Economy
{
	/// <summary>
	/// The economy's jobs as the game's facades run them. The alert popups and the billing
	/// popups wait on the popup manager, so the player's answer to an alert is given as the
	/// alerts manager gives it: the command delegate of the event.
	/// </summary>
	public class EconomyJobsTests : EconomyTest
	{
		private class Postponed : AbstractPostponementCommandDelegate
		{
			public bool Executed;
			public bool NotExecuted;

			public override void Execute()
			{
				Executed = true;
			}

			public override void NotExecute()
			{
				NotExecuted = true;
			}
		}

		private GameItemFacade ItemFacade
		{
			get { return context.GetObject<GameItemFacade>("itemFacade"); }
		}

		private List<MissingRequirementsEventArgs> Alerts()
		{
			var alerts = new List<MissingRequirementsEventArgs>();
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<MissingRequirementsEventArgs>((sender, e) => alerts.Add(e));
			return alerts;
		}

		[Fact]
		public void SpeedingUpAnUpgradeCostsGemsForTheTimeLeft()
		{
			World(100, 0);
			PlaceRiceField(1, 3, DateTimeHelper.Current().AddMinutes(-30));

			// Half an hour left at one gem a minute.
			Assert.Equal(30, ItemFacade.GetSpeedUpCost(1, "accelerate"));
			InteractResult result = ItemFacade.TryInteract(1, "accelerate");

			Assert.True(result.Success);
			Assert.Equal(70, Credits);
			Assert.Equal("UpgradeReady", StateOf(ItemFacade.GetItem(1)));
		}

		[Fact]
		public void CollectingAReadyProducerStocksItsProductUntilTheStorageIsFull()
		{
			World(0, 85);
			PlaceRiceField(1, 2, DateTimeHelper.Current());

			Assert.True(ItemFacade.TryInteract(1, "press").Success);
			Assert.Equal(95, RiceInStock);
			Assert.Equal("Producing", StateOf(ItemFacade.GetItem(1)));

			// Ready again, ten more do not fit in the granary's hundred: nothing is given, the
			// storage alert is told.
			PlaceRiceField(2, 2, DateTimeHelper.Current());
			var full = new List<FullStockEventArgs>();
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<FullStockEventArgs>((sender, e) => full.Add(e));
			Assert.False(ItemFacade.TryInteract(2, "press").Success);
			Assert.Equal(Granary, Assert.Single(full).Storage);
			Assert.Equal(95, RiceInStock);
			Assert.Equal("Ready", StateOf(ItemFacade.GetItem(2)));
		}

		[Fact]
		public void MissingResourcesAreOfferedAndTheUpgradeResumesOnceBought()
		{
			World(10, 40);
			PlaceRiceField(1, 1, DateTimeHelper.Current());
			List<MissingRequirementsEventArgs> alerts = Alerts();
			var upgraded = new Postponed();

			Assert.False(ItemFacade.TryInteract(1, "upgrade", upgraded, null).Success);
			MissingRequirementsEventArgs alert = Assert.Single(alerts);
			var shortage = Assert.IsType<InsufficientStockResult>(alert.CanDoItResult);
			Assert.Equal(60, Assert.Single(shortage.StockCostsStatus).MissingQuantity);
			Assert.Equal("Producing", StateOf(ItemFacade.GetItem(1)));

			// "Buy" on the stock alert: the 60 missing rice are two packs of 50 at 2 gems each.
			alert.CommandDelegate.Execute();

			Assert.Equal("Upgrading", StateOf(ItemFacade.GetItem(1)));
			Assert.Equal(0, RiceInStock);
			Assert.Equal(6, Credits);
			Assert.True(upgraded.Executed);
		}

		[Fact]
		public void ABuilderIsBoughtIntoTheStockButNothingGoesIntoAFullStorage()
		{
			World(25, 90);
			var waiting = new Postponed();
			GameCommandFacade commands = context.GetObject<GameCommandFacade>("commandFacade");

			// "Buy" on the builder alert, with the command that waits on the builder.
			Assert.True(commands.TryBuyAndStockItem(Builder, 1, waiting).Success);
			Assert.Equal(1, context.GetObject<IStockDao>("stockDao").GetStockedItem(Builder).Quantity);
			Assert.Equal(22, Credits);

			// Twenty rice do not fit in the granary: the storage alert is told, nothing is paid.
			var full = new List<FullStockEventArgs>();
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<FullStockEventArgs>((sender, e) => full.Add(e));
			bool? bought = null;
			commands.TryBuyAndStockItem(Rice, 20, callback: success => bought = success);
			Assert.Equal(Granary, Assert.Single(full).Storage);
			Assert.False(bought);
			Assert.Equal(90, RiceInStock);
			Assert.Equal(22, Credits);
		}

		[Fact]
		public void MissingGemsAreOfferedAndTheStoreAnswersUnpaid()
		{
			World(2, 0);
			List<MissingRequirementsEventArgs> alerts = Alerts();
			bool? bought = null;

			context.GetObject<ShopFacade>("shopFacade").TryBuyPack(ShopPack, success => bought = success);
			MissingRequirementsEventArgs alert = Assert.Single(alerts);
			Assert.IsType<InsufficientStatsResult>(alert.CanDoItResult);

			// The gems popup buys a pack of gems; the store does not take the payment, so the
			// alerts manager gives the purchase up.
			var billing = context.GetObject<BillingFacade>("billingFacade");
			IBillingProduct gems = context.GetObject<IBillingService>("billingService").GetProductById("gems.small").Data;
			AsyncResult<BillingOrder> order = billing.BuyProduct(gems);
			Assert.True(order.IsDone);
			Assert.False(order.Success);
			Assert.Equal(FakeStoreAdapter.UnpaidError, order.ErrorCode);
			alert.CommandDelegate.NotExecute();

			Assert.False(bought);
			Assert.Equal(2, Credits);
			Assert.Equal(0, RiceInStock);
		}

		[Fact]
		public void TheSpecialOfferIsOnSaleButTheStoreAnswersUnpaid()
		{
			World(0, 0);
			var billing = context.GetObject<BillingFacade>("billingFacade");

			Promotion promotion = billing.GetPromotion();
			Assert.True(promotion.EndTime > DateTimeHelper.Current());
			IBillingProduct offer = Assert.Single(billing.GetPromoProducts().Data);
			Assert.True(offer.OriginalPriceInCents >= offer.PriceInCents);
			Assert.True(offer.Amount > offer.OriginalAmount);

			Assert.False(billing.BuyProduct(offer).Success);
			Assert.Equal(0, Credits);
		}

		[Fact]
		public void AShopPackGivesWhatItHoldsForItsPrice()
		{
			World(12, 0);
			var shop = context.GetObject<ShopFacade>("shopFacade");

			ShopPack pack = Assert.Single(shop.GetPacks());
			Assert.Equal(5, pack.Cost.quantity);
			Assert.Equal(20, Assert.Single(pack.Rewards).quantity);
			Assert.False(pack.Locked);
			bool bought = false;
			shop.TryBuyPack(ShopPack, success => bought = success);

			Assert.True(bought);
			Assert.Equal(7, Credits);
			Assert.Equal(20, RiceInStock);
		}

		[Fact]
		public void TheToolsViewerCountsTheToolsInStock()
		{
			World(0, 0);
			context.GetObject<IStockDao>("stockDao").Insert(new CounterStockedItem(Hammer, 3));

			Assert.Equal(3, context.GetObject<ToolsFacade>("toolsFacade").GetTotalTools());
		}
	}
}
