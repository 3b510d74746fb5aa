using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Profiles.Parsers;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Loading;
using Xunit;

namespace AssemblyCSharp.Tests.Backend
{
	public class MockHttpTests : OfflineServerTest
	{
		private const string Definitions = @"<context>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='versioningDao' class='Calnorex.Commons.Daos.Backend.CacheVersioningDao'/>
  <object id='backendService' class='AssemblyCSharp.Tests.Backend.MockHttpTests+World'/>
</context>";

		/// <summary>
		/// The mock task runs once a process; each test runs it anew.
		/// </summary>
		private class Mocks : MockHttpLoadingTask
		{
			public Mocks()
			{
				done = false;
			}
		}

		/// <summary>
		/// Keeps the world it is given in place of the game's data.
		/// </summary>
		public class World : BackendService
		{
			public JSONObject Populated;

			protected override void CleanDatabase()
			{
				Populated = null;
			}

			protected override void PopulateDatabase(JSONObject worldJson)
			{
				Populated = worldJson;
			}
		}

		/// <summary>
		/// Under the sandbox profile the mock task answers the backend and the account server
		/// offline and leaves other addresses alone; the game's Init is answered with the starting
		/// world, which the backend service takes with its versioning, and a login signs in as its
		/// user.
		/// </summary>
		[Fact]
		public void UnderTheSandboxProfileInitIsAnsweredOfflineWithTheStartingWorld()
		{
			var profile = new ProfileParser(new[] { "Data/env/project-common", "Data/env/project-sandbox" });
			for (IEnumerator parse = profile.Parse(); parse.MoveNext();)
			{
			}
			profile.Data.Fill(typeof(ProfileSettings));
			Context context = Load(Definitions);
			var mocks = new Mocks();
			context.InitObject(mocks);
			for (IEnumerator update = mocks.Update(); update.MoveNext();)
			{
			}

			Assert.True(HttpFactory.MockFactory.AppliesTo(ProfileSettings.BackendBaseUrl + "/messages"));
			Assert.True(HttpFactory.MockFactory.AppliesTo(ProfileSettings.VgnBaseUrl + "/login"));
			Assert.False(HttpFactory.MockFactory.AppliesTo(ProfileSettings.RateUrl));

			IHttp http = HttpFactory.CreatePost(ProfileSettings.BackendBaseUrl + "/messages", new Dictionary<string, string>
			{
				{ "request", "{\"messages\": [{\"class\": \"com.calnorex.game.flex.command.InitRemoteCommand\", \"header\": {}, \"body\": {\"force\": true}}]}" }
			}, 30000);
			http.Send();
			Assert.True(http.isDone);
			JSONObject data = JSONObject.Parse(http.text).GetArray("responses")[0].Obj.GetObject("data");

			IHttp login = HttpFactory.CreatePost(ProfileSettings.VgnBaseUrl + "/login", new Dictionary<string, string>(), 30000);
			login.Send();
			Assert.Equal(1, JSONObject.Parse(login.text).GetObject("data").GetLong("userId"));

			World world = context.GetObject<World>("backendService");
			Assert.True(world.Synchronize(data));
			Assert.Equal(1, world.Populated.GetObject("user").GetLong("id"));
			// A new user, made now: the daily bonus starts on its first day.
			Assert.True(DateTimeHelper.ExecutionTime() - DateTimeHelper.GetDateTime(world.Populated.GetObject("user").GetLong("createdOn")) < TimeSpan.FromMinutes(1));
			Assert.Equal(25, world.Populated.GetArray("grids")[0].Obj.GetArray("items").Length);
			Assert.False(world.GetVersioningData().HasNewBundleVersion);
			Assert.True(UserPrefs.Synchronized);
		}
	}
}
