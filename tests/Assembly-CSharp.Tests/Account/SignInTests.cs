/*
 * Tests sign-in against an account server faked in memory: HTTP requests to the account base URL
 * go to AccountServer, which records every form and answers either with a user or with a list of
 * two users to merge. The constructor installs that mock, loads the context, records every
 * SignInEventArgs and counts application reloads, then keeps the facade, which is the nested
 * Dialogs class. Its overrides answer the sign-in dialogs at once, so a test only pumps frames
 * through Wait. A test starts as the device's guest, then swaps in a Facebook adapter that is
 * always signed in. It sets the server's SocialId and Owner so that the Facebook login asks for a
 * merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Authentication;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Service.Socials.Adapters;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Account
{
	/// <summary>
	/// Signing in through the authentication facade, the social and authentication services and
	/// the Facebook adapter of the game's context, against an account server that answers as the
	/// offline one does.
	/// </summary>
	public class SignInTests : CoreTest
	{
		/// <summary>
		/// The facade is built from the nested Dialogs type (the '+' separates the outer class from
		/// the nested one), so the tests reach and steer its dialog answers; the social service
		/// gets its Facebook adapter through the FacebookAdapter property, which a test later
		/// replaces.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='uiManager' class='Calnorex.Game.UI.UIManager'/>
  <object id='applicationManager' class='GameApplicationManager'/>
  <object id='daoSupport' class='Calnorex.Commons.Daos.DaoSupport'/>
  <object id='socialUserDao' class='Calnorex.Game.Daos.Socials.GameSQLiteSocialUserDao'/>
  <object id='sessionDao' class='Calnorex.Commons.Daos.Authentication.CacheSessionDao'/>
  <object id='credentialsDao' class='Calnorex.Commons.Daos.Socials.CacheCredentialsDao'/>
  <object id='socialInfoDao' class='Calnorex.Commons.Daos.Socials.CacheSocialInfoDao'/>
  <object id='facebookSocialAdapter' class='Calnorex.Commons.Service.Socials.Adapters.Facebook.BaseFacebookSocialAdapter'/>
  <object id='authenticationService' class='Calnorex.Commons.Services.Authentication.AuthenticationService'/>
  <object id='socialService' class='Calnorex.Commons.Services.Socials.SocialService'>
    <property name='FacebookAdapter' ref='facebookSocialAdapter'/>
  </object>
  <object id='authenticationFacade' class='AssemblyCSharp.Tests.Account.SignInTests+Dialogs'/>
</context>";

		/// <summary>
		/// The player's answers to the game's sign-in dialogs, and the account kept in a merge.
		/// </summary>
		public class Dialogs : AuthenticationFacade
		{
			/// <summary>
			/// Answer of the merge confirmation; false makes Authenticate end with the Cancelled
			/// error code and leaves the current user as it was.
			/// </summary>
			public bool ConfirmsMerge = true;
			/// <summary>
			/// Options of the last ChooseUser call, kept so a test can check the network of each
			/// merge candidate.
			/// </summary>
			public MergerOptions Options;

			protected override AsyncResult<bool> ConfirmIdentity(SocialUser socialUser)
			{
				return new AsyncResult<bool>(true);
			}

			/// <summary>
			/// Always keeps UserTwo; this server lists the requesting user first and the owner
			/// second, so in the merge test the owner 42 is kept.
			/// </summary>
			protected override AsyncResult<MergerUser> ChooseUser(MergerOptions options)
			{
				Options = options;
				return new AsyncResult<MergerUser>(options.UserTwo);
			}

			protected override AsyncResult<bool> ConfirmMerge(MergerUser chosenUser)
			{
				return new AsyncResult<bool>(ConfirmsMerge);
			}

			/// <summary>
			/// Maps one entry of the server's users list: the network comes from the facade's
			/// lookup by userId, and vgnId is 5000 plus userId on this server, so user 42 maps to
			/// 5042.
			/// </summary>
			protected override MergerUser MapMergerUser(JSONObject json, Func<long, SocialNetwork> getNetwork)
			{
				return new MergerUser(getNetwork(json.GetLong("userId")), json.GetLong("userId"), json.GetLong("vgnId"));
			}
		}

		/// <summary>
		/// The account server: a login names the user of its request, or the new user 100; with
		/// Owner set, credentials of that social id belong to it and a login of another user
		/// asks for a merge.
		/// </summary>
		private class AccountServer : HttpMockFactory
		{
			/// <summary>
			/// Every request's form, in the order received; tests read the count and the last one's
			/// action, network or request.
			/// </summary>
			public readonly List<Dictionary<string, string>> Requests = new List<Dictionary<string, string>>();
			public string SocialId;
			public long Owner;

			/// <summary>
			/// The request field is JSON holding the userId being signed in; a missing request,
			/// socialId or action field makes the dictionary indexer throw.
			/// </summary>
			protected override string Answer(string url, Dictionary<string, string> form)
			{
				Requests.Add(form);
				long userId = JSONObject.Parse(form["request"]).GetLong("userId");
				JSONObject data = new JSONObject();
				// Merge case, for example socialId fb9 with SocialId fb9, Owner 42, a login by
				// user 100 and action login: the data holds users [100, 42] and no userId.
				if (form["socialId"] == SocialId && userId != Owner && form["action"] == "login")
				{
					JSONArray users = new JSONArray();
					users.Add(User(userId));
					users.Add(User(Owner));
					data.Add("users", users);
				}
				else
				{
					// A request without a user (userId 0) is answered as user 100, vgnId 5100 and
					// token "t0"; a known user keeps its own id, so 42 gets vgnId 5042.
					data.Add("userId", userId == 0 ? 100 : userId);
					data.Add("vgnId", 5000 + (userId == 0 ? 100 : userId));
					data.Add("token", "t" + userId);
				}
				JSONObject json = new JSONObject();
				json.Add("data", data);
				return json.ToString();
			}

			private static JSONObject User(long userId)
			{
				JSONObject user = new JSONObject();
				user.Add("userId", userId);
				user.Add("vgnId", 5000 + userId);
				return user;
			}
		}

		/// <summary>
		/// A network whose player is signed in, as a test sets it.
		/// </summary>
		internal class SignedIn : ISocialAdapter
		{
			/// <summary>
			/// Always enabled, and Login ignores forceDialog, always answering with Facebook
			/// credentials and the social user of id fb9.
			/// </summary>
			public bool IsEnabled { get { return true; } }

			public AsyncResult<SocialData> Login(bool forceDialog)
			{
				return new AsyncResult<SocialData>(new SocialData(new Credentials(SocialNetwork.Facebook, "fb9", "token"),
					new SocialUser(SocialNetwork.Facebook, "fb9", "Ann", "ann@example.com", Gender.Female, null, null)));
			}

			/// <summary>
			/// Login with stored credentials gives the same answer as a fresh login.
			/// </summary>
			public AsyncResult<SocialData> Login(Credentials credentials) { return Login(false); }
			public AsyncResult<Dictionary<string, string>> GetPicturesUrls(Credentials credentials, IList<string> socialIds) { return null; }
			public AsyncResult<IList<SocialUser>> GetFriendsWithApp(Credentials credentials) { return null; }
			public AsyncResult<IList<SocialUser>> GetFriendsWithoutApp(Credentials credentials) { return null; }
		}

		private readonly AccountServer server = new AccountServer();
		/// <summary>
		/// One entry per SignInEventArgs raised on the event manager, in order.
		/// </summary>
		private readonly List<SignInEventArgs> signIns = new List<SignInEventArgs>();
		private readonly Context context;
		private readonly Dialogs facade;
		/// <summary>
		/// Counts applicationReloaded events of the application manager.
		/// </summary>
		private int reloads;

		public SignInTests()
		{
			// The base URL is set and its mock installed before the context loads, so the services
			// built from the definitions send their requests to this AccountServer.
			ProfileSettings.VgnBaseUrl = "sandbox://vgn";
			HostHttpMockFactory mocks = new HostHttpMockFactory();
			mocks.Add(ProfileSettings.VgnBaseUrl, server);
			HttpFactory.MockFactory = mocks;
			context = Load(Definitions);
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<SignInEventArgs>((sender, args) => signIns.Add(args));
			context.GetObject<ApplicationManager>("applicationManager").applicationReloaded += (sender, args) => reloads++;
			facade = context.GetObject<Dialogs>("authenticationFacade");
		}

		/// <summary>
		/// Hides the base Dispose; it removes the HTTP mock and closes the database before the base
		/// cleanup.
		/// </summary>
		public new void Dispose()
		{
			HttpFactory.MockFactory = null;
			context.GetObject<DaoSupport>("daoSupport").Close();
			base.Dispose();
		}

		/// <summary>
		/// Runs at most 100 engine frames and stops as soon as the result is done; the assertion
		/// makes a result that never finishes fail here.
		/// </summary>
		private T Wait<T>(T result) where T : AsyncResult
		{
			for (int frame = 0; frame < 100 && !result.IsDone; frame++)
			{
				EngineHost.Frame();
			}
			Assert.True(result.IsDone);
			return result;
		}

		/// <summary>
		/// Signs in the guest of a new device, as the start does.
		/// </summary>
		private void StartAsGuest()
		{
			Assert.True(Wait(facade.CompleteAuthentication()).Success);
			EngineHost.Frame();
		}

		[Fact]
		public void ANewDeviceStartsAsAGuestAndFacebookAnswersNotSignedIn()
		{
			StartAsGuest();
			Assert.Equal(100, AppPrefs.UserId);
			Assert.Equal(SocialNetwork.Anonymous, facade.GetCurrentSocialNetwork());
			Assert.Equal(SocialNetwork.Anonymous, context.GetObject<ISocialService>("socialService").GetSocialUser().Network);
			Assert.Equal(100, signIns.Single().NewUserId);
			// The guest sign-in took exactly one request, sent with the network vgn_anonymous.
			Assert.Equal("vgn_anonymous", server.Requests.Single()["network"]);
			// The next start of the same process has the session.
			Assert.Equal(100, facade.CompleteAuthentication().Data.UserId);
			Assert.Single(server.Requests);

			// The context's own Facebook adapter answers not signed in: error code "login", the
			// user stays 100 and nothing reloads.
			AsyncResult<bool> facebook = Wait(facade.Authenticate(SocialNetwork.Facebook));
			Assert.Equal("login", facebook.ErrorCode);
			Assert.Equal(100, AppPrefs.UserId);
			Assert.Equal(SocialNetwork.Anonymous, facade.GetCurrentSocialNetwork());
			Assert.Equal(0, reloads);
		}

		[Fact]
		public void ANetworkAccountOfAnotherUserIsMergedIntoTheOneChosen()
		{
			StartAsGuest();
			// Replaces the adapter through the property so the next Facebook login succeeds with
			// social id fb9.
			context.GetObject<SocialService>("socialService").FacebookAdapter = new SignedIn();
			server.SocialId = "fb9";
			server.Owner = 42;

			// First attempt declines the merge; the result is Cancelled and the user stays 100.
			facade.ConfirmsMerge = false;
			Assert.Equal(AuthenticationFacade.Cancelled, Wait(facade.Authenticate(SocialNetwork.Facebook)).ErrorCode);
			Assert.Equal(100, AppPrefs.UserId);

			facade.ConfirmsMerge = true;
			Assert.True(Wait(facade.Authenticate(SocialNetwork.Facebook)).Success);
			// Half a second of engine time lets the switch to user 42 go through, so that one
			// reload and the sign-in event are seen.
			EngineHost.Run(0.5f);
			Assert.Equal(SocialNetwork.Anonymous, facade.Options.UserOne.Network);
			Assert.Equal(SocialNetwork.Facebook, facade.Options.UserTwo.Network);
			// After the merge choice the facade sends a request whose action is "select".
			Assert.Equal("select", server.Requests.Last()["action"]);
			Assert.Equal(42, AppPrefs.UserId);
			Assert.Equal(SocialNetwork.Facebook, facade.GetCurrentSocialNetwork());
			Assert.Equal(42, signIns.Last().NewUserId);
			Assert.Equal(1, reloads);

			// Signing out goes on with the guest of this device.
			Assert.True(Wait(facade.Authenticate(SocialNetwork.Anonymous)).Success);
			// Signing out as Anonymous sends userId 100, the device's guest, rather than a new
			// user, and the current user goes back to 100.
			Assert.Equal("100", JSONObject.Parse(server.Requests.Last()["request"]).GetString("userId"));
			Assert.Equal(100, AppPrefs.UserId);
		}
	}
}
