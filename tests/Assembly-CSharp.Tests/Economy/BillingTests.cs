/*
 * Checks purchases in the economy test's context. A PIN product is sent to a mocked payments
 * server and refused on an error status or on an unsigned success. A store purchase credits its
 * product once, even when the same order is processed again.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos.Users;
using Calnorex.Commons.Facades.Billing;
using Calnorex.Commons.Models.Billing.Orders;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Billing;
using Calnorex.Commons.Services.Billing.Adapters;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Calnorex.Game.Models.Billing.Products;
using Xunit;

namespace AssemblyCSharp.Tests.Economy
{
	public class BillingTests : EconomyTest, System.IDisposable
	{
		/// <summary>
		/// The payments server, answering a PIN as the test says.
		/// </summary>
		private class PaymentsServer : HttpMockFactory
		{
			/// <summary>
			/// The body returned for every request. The test changes it between purchases.
			/// </summary>
			public string Reply;
			public readonly List<string> Pins = new List<string>();

			/// <summary>
			/// Records the form's code field, which carries the PIN, so the test can check what
			/// reached the server.
			/// </summary>
			protected override string Answer(string url, Dictionary<string, string> form)
			{
				Pins.Add(form["code"]);
				return Reply;
			}
		}

		/// <summary>
		/// The mock sits in a static slot on HttpFactory. It is cleared before the base teardown so
		/// it cannot reach later tests.
		/// </summary>
		public new void Dispose()
		{
			HttpFactory.MockFactory = null;
			base.Dispose();
		}

		[Fact]
		public void AWrongPinIsRefusedAndSoIsAProductWithoutThePaymentsServersSignature()
		{
			World(0, 0);
			// A user row for the app's user id is inserted before any purchase is tried.
			context.GetObject<IUserDao>("userDao").Insert(new User(AppPrefs.UserId, 7, new BitmaskFlagSet(0), new BitmaskFlagSet(0), 0, DateTimeHelper.Current()));
			ProfileSettings.CalnorexPinNotifyPmtsMethod = "sandbox://payments/pin";
			var server = new PaymentsServer { Reply = "{\"dat\":{\"status\":404}}" };
			HttpFactory.MockFactory = server;
			var billing = context.GetObject<BillingFacade>("billingFacade");

			AsyncResult<BillingOrder> wrong = billing.BuyProduct(new CalnorexPinProduct("WRONG-PIN"));
			// With the mock in place, the order is already done when BuyProduct returns, so no
			// frame has to run.
			Assert.True(wrong.IsDone);
			Assert.False(wrong.Success);
			Assert.Equal("WRONG-PIN", Assert.Single(server.Pins));

			// A success the server did not sign (no key is made for it) gives nothing either.
			server.Reply = "{\"dat\":{\"status\":200,\"product\":{\"id\":\"gems.small\",\"type\":\"credits\",\"amount\":100}},\"sig2\":\"unsigned\"}";
			Assert.False(billing.BuyProduct(new CalnorexPinProduct("SOME-PIN")).Success);
			Assert.Equal(0, Credits);
		}

		[Fact]
		public void AProductPaidInTheStoreIsGivenOnce()
		{
			World(0, 0);
			context.GetObject<FakeStoreAdapter>("storeAdapter").Pays = true;
			var billing = context.GetObject<BillingFacade>("billingFacade");
			IBillingService service = context.GetObject<IBillingService>("billingService");

			AsyncResult<BillingOrder> order = billing.BuyProduct(service.GetProductById("gems.small").Data);
			Assert.True(order.Success);
			// The assertion expects the gems.small product to add 100 credits to the zero that
			// World gave.
			Assert.Equal(100, Credits);

			// The same order again (the store repeating its notice) gives nothing more.
			service.ProcessOrder(order.Data);
			Assert.Equal(100, Credits);
		}
	}
}
