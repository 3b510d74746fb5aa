using System.Linq;
using System.Reflection;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Billing.Adapters;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Services.Producers;
using UnityEngine;
using Xunit;
using static AssemblyCSharp.Tests.Combat.SquadCombatTests;

namespace AssemblyCSharp.Tests.Economy
{
	/// <summary>
	/// The economy's jobs as the player reaches them from the town: the HUD's buttons and the
	/// context menu of a building, with the alerts that open when something is short.
	/// </summary>
	public class EconomyPlayerTests : CoreTest
	{
		private static void Tap(string path)
		{
			EngineHost.Tap(GameObject.Find(path));
			EngineHost.Run(3f);
		}

		/// <summary>
		/// The gems popup's first pack, the smallest.
		/// </summary>
		private static GameObject FirstGemsPack
		{
			get { return GameObject.Find("GetMoreDiamonds(Clone)").transform.Find("GridContainer").GetChild(0).Find("btnBuy").gameObject; }
		}

		private static string Credits
		{
			get { return GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/credits").GetComponent<UILabel>().text; }
		}

		[Fact]
		public void TheCollectSidebarShowsEachResourceAgainstItsStorage()
		{
			PlayToTheTown();
			// The town's HUD made again (the map's, then the town's): one collect sidebar waits for its opening.
			EngineHost.Tap(GameObject.Find("btnMap"));
			EngineHost.Run(20f);
			EngineHost.Tap(GameObject.Find("btnTown"));
			EngineHost.Run(20f);
			Assert.Single(GameObject.Find("UI Root/NotVisible3DPanel").transform.Cast<Transform>(), child => child.name == "SidebarCollectPopup(Clone)");
			Tap("btnSideRight");

			// It shows (its BeforeShow registers its interaction filter); the starting world stocks 50 rice (the
			// food) in the granary's 100; nothing else; the village has made its 10 in the round trip.
			GameObject sidebar = GameObject.Find("SidebarCollectPopup(Clone)");
			Assert.True(sidebar.GetComponent<SidebarCollect>().IsShowing);
			Transform grid = sidebar.transform.Find("ItemGrid");
			Assert.Equal(0.5f, grid.Find("SidebarCollectItemFood/capacityBar/front").GetComponent<UISprite>().fillAmount);
			Assert.Equal(0f, grid.Find("SidebarCollectItemGold/capacityBar/front").GetComponent<UISprite>().fillAmount);
			Assert.Equal("50/100", grid.Find("SidebarCollectItemFood/capacityBar/_amount").GetComponent<UILabel>().text);
			Assert.Equal("10/10", grid.Find("SidebarCollectItemFood/fillBar/_amount").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheSidebarCollectsWhatTheVillageMadeIntoTheGranary()
		{
			PlayToTheTown();
			// The rack's village was last collected a minute ago: it has made its cycle's 10 rice.
			IItemService racks = Context.Instance.GetObject<IItemService>("rackService");
			Item village = racks.GetItemsByCode(5101)[0];
			village.Info[ProducerService.CollectedKey] = DateTimeHelper.GetTimestamp(DateTimeHelper.Current().AddMinutes(-1));
			racks.UpdateItem(village);
			Tap("btnSideRight");

			Transform food = GameObject.Find("SidebarCollectPopup(Clone)").transform.Find("ItemGrid/SidebarCollectItemFood");
			Assert.Equal(1f, food.Find("fillBar/bar").GetComponent<UISprite>().fillAmount);
			EngineHost.Tap(food.Find("btnCollect").gameObject);
			EngineHost.Run(3f);
			Assert.Equal(60, Context.Instance.GetObject<GameStockFacade>("stockFacade").GetQuantity(GameStockFacade.FoodCode));
		}

		[Fact]
		public void MissingRiceIsPricedInTheShippedPacksOfRice()
		{
			PlayToTheTown();

			// The stock alert's price of 60 missing rice: a pack of 50 and one more, 2 gems each.
			ItemInfo price = Context.Instance.GetObject<GameStockFacade>("stockFacade").GetCost(GameStockFacade.FoodCode, 60);
			Assert.Equal("credits", price.name);
			Assert.Equal(4, price.quantity);
		}

		[Fact]
		public void TheBrokenGemFountainOffersItsFreeTrialAndRunsOnceTaken()
		{
			PlayToTheTown();
			Tap("ItemsRoot/Fountain/BrokenFountain(Clone)/MainCollider");
			Transform offer = GameObject.Find("BuyFountainPopup(Clone)").transform.Find("container");
			Assert.Equal("Gems made every hour: 1", offer.Find("description").GetComponent<UILabel>().text);
			Assert.Equal("Try now", offer.Find("btnBuy/_label").GetComponent<UILabel>().text);
			EngineHost.Tap(offer.Find("btnBuy").gameObject);
			EngineHost.Run(3f);

			Assert.Null(GameObject.Find("BuyFountainPopup(Clone)"));
			Assert.Equal("Producing", Context.Instance.GetObject<GameItemFacade>("itemFacade").GetCurrentBaseStateName(8));
			// The trial's gem collected, the fountain is offered for its price.
			EngineHost.Run(60f);
			Tap("ItemsRoot/Fountain/BrokenFountain(Clone)/MainCollider");
			Tap("ItemsRoot/Fountain/BrokenFountain(Clone)/MainCollider");
			Assert.Equal("USD 9.99", GameObject.Find("BuyFountainPopup(Clone)").transform.Find("container/btnBuy/price").GetComponent<UILabel>().text);
		}

		[Fact]
		public void AnUpgradeSpedUpWithoutGemsOffersThemAndResumesOnceTheStorePays()
		{
			PlayToTheTown();
			Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			Tap("btnAction");
			Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			// Speeding up is the menu's only button: no video is offered.
			Assert.Null(GameObject.Find("btnAction"));
			Assert.Null(GameObject.Find("btnAds"));
			Tap("btnAccelerate");

			// No gems: the gems popup offers its packs of gems alone, each its amount (its bonus aside), in their
			// atlases; the store answers unpaid.
			Transform cards = GameObject.Find("GetMoreDiamonds(Clone)").transform.Find("GridContainer");
			Assert.Equal(new[] { "100 gems", "350 gems", "800 gems" }, Enumerable.Range(0, cards.childCount).Select(i => cards.GetChild(i).Find("amount").GetComponent<UILabel>().text));
			Assert.Equal("buyDiamonds", FirstGemsPack.transform.parent.Find("iconBig/icon").GetComponent<UISprite>().atlas.name);
			Assert.Equal("icons", FirstGemsPack.transform.parent.Find("iconSmall/icon").GetComponent<UISprite>().atlas.name);

			Assert.Equal("USD 4.99", FirstGemsPack.transform.Find("price").GetComponent<UILabel>().text);
			EngineHost.Tap(FirstGemsPack);
			EngineHost.Run(3f);
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			Assert.Equal("Upgrading", items.GetCurrentBaseStateName(1));
			Assert.Equal("0", Credits);

			// Once the store takes the payment, the pack's gems pay the speed-up.
			Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			Tap("btnAccelerate");
			Context.Instance.GetObject<FakeStoreAdapter>("storeAdapter").Pays = true;
			EngineHost.Tap(FirstGemsPack);
			EngineHost.Run(3f);
			Assert.Equal("UpgradeReady", items.GetCurrentBaseStateName(1));
		}

		/// <summary>
		/// The gems popup opened twice with its packs at hand: once closed, nothing is left waiting to fill it.
		/// </summary>
		[Fact]
		public void TheGemsPopupWithItsPacksAtHandLeavesNothingWaitingOnceClosed()
		{
			PlayToTheTown();
			Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			Tap("btnAction");
			for (int i = 0; i < 2; i++)
			{
				Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
				Tap("btnAccelerate");
				Transform popup = GameObject.Find("GetMoreDiamonds(Clone)").transform;
				Assert.Equal(3, popup.Find("GridContainer").childCount);
				EngineHost.Tap(popup.Find("CloseButton(Clone)").gameObject);
				EngineHost.Run(3f);
			}

			// No coroutine of the alerts' is left running, each frame, for a popup that never waited.
			var running = (System.Collections.IList)typeof(MonoBehaviour).Assembly.GetType("UnityEngine.Coroutines")
				.GetField("running", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.DoesNotContain(running.Cast<object>(), coroutine => typeof(Coroutine).GetField("Root", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(coroutine).GetType().Name.Contains("CheckBillingFacderesult"));
		}

		/// <summary>
		/// The HUD's promotion badge opens the special offer: the coins of the store's best promoted
		/// pack, its price and the time left.
		/// </summary>
		[Fact]
		public void TheSpecialOfferFromTheHUDShowsItsCoinsPriceAndTimeLeft()
		{
			PlayToTheTown();
			Tap("btnPromo");

			Transform offer = GameObject.Find("SpecialOfferPopup(Clone)").transform;
			Assert.Equal("1500 coins", offer.Find("Container/amount").GetComponent<UILabel>().text);
			Assert.Equal("Only USD 2.99", offer.Find("Container/price").GetComponent<UILabel>().text);
			Assert.Equal("Ends in 1d 23h", offer.Find("timer").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TrainingPastTheRiceInStockShowsTheRiceMissingAndItsBuyOffersTheGemsItCosts()
		{
			PlayToTheTown();
			// The rice spent on earlier trainings: 2 of the 5 that a samurai costs are left.
			Context.Instance.GetObject<IStockService>("stockService").RemoveItems(GameStockFacade.FoodCode, 48);
			Tap("ItemsRoot/Dojo/Dojo(Clone)/MainCollider");
			Tap("btnApply");
			StockAlertPopup alert = GameObject.Find("StockAlert(Clone)").GetComponent<StockAlertPopup>();
			Assert.Equal("rice", Assert.Single(alert.ResourcesGrid.transform.Cast<Transform>()).Find("iconSize/icon").GetComponent<UISprite>().spriteName);
			Assert.Equal("Not enough resources", alert.transform.Find("title").GetComponent<UILabel>().text);
			Assert.Equal("2", alert.transform.Find("btnOk/cost").GetComponent<UILabel>().text);

			// No gems to buy the rice with: the gems popup; once the store pays, the samurai trains.
			EngineHost.Tap(alert.transform.Find("btnOk").gameObject);
			EngineHost.Run(3f);
			Context.Instance.GetObject<FakeStoreAdapter>("storeAdapter").Pays = true;
			EngineHost.Tap(FirstGemsPack);
			EngineHost.Run(3f);
			Assert.Equal("Producing", Context.Instance.GetObject<GameItemFacade>("itemFacade").GetCurrentBaseStateName(3));
		}

		[Fact]
		public void ASecondUpgradeWhileTheOnlyBuilderWorksOffersABuilderBoughtOnlyOnceTheStorePays()
		{
			PlayToTheTown();
			UILabel builders = GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/topCenterAnchor/builders/count").GetComponent<UILabel>();
			Assert.Equal("1/1", builders.text);
			Tap("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			Tap("btnAction");
			Assert.Equal("0/1", builders.text);

			// The second rice field (item 18): its upgrade finds no free builder.
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			EngineHost.Tap(((MonoBehaviour)items.GetItemControllerById(18)).transform.Find("RiceField(Clone)/MainCollider").gameObject);
			EngineHost.Run(3f);
			Tap("btnAction");
			Transform alert = GameObject.Find("ConstructorAlert(Clone)").transform;
			Assert.Equal("All builders are busy", alert.Find("title").GetComponent<UILabel>().text);
			Assert.Equal("Hire one more builder for 10 gems and start now?", alert.Find("message").GetComponent<UILabel>().text);
			EngineHost.Tap(alert.Find("btnOk").gameObject);
			EngineHost.Run(3f);

			// A builder costs gems, and there are none: the gems popup; the store answers unpaid.
			EngineHost.Tap(FirstGemsPack);
			EngineHost.Run(3f);
			Assert.Null(GameObject.Find("GetMoreDiamonds(Clone)"));
			Assert.Equal("0", Credits);
			Assert.Equal("0/1", builders.text);
			Assert.Equal("Producing", items.GetCurrentBaseStateName(18));

			// Once the store pays, the builder bought is free and one more of all the builders.
			EngineHost.Tap(((MonoBehaviour)items.GetItemControllerById(18)).transform.Find("RiceField(Clone)/MainCollider").gameObject);
			EngineHost.Run(3f);
			Tap("btnAction");
			EngineHost.Tap(GameObject.Find("ConstructorAlert(Clone)").transform.Find("btnOk").gameObject);
			EngineHost.Run(3f);
			Context.Instance.GetObject<FakeStoreAdapter>("storeAdapter").Pays = true;
			EngineHost.Tap(FirstGemsPack);
			EngineHost.Run(3f);
			Assert.Equal("1/2", builders.text);
		}
	}
}
