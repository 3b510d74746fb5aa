/*
 * Runs the game's SQLite DAOs against a real database file: counters kept apart by user id, and
 * social users upgraded from a version-1 credentials table once the configured database version
 * goes up to 2. Each test gets its own DaoSupport and a SettingsModel holding two counter
 * definitions. The constructor pins the static ProfileSettings.DatabaseVersion to 1, and Dispose
 * closes the connection and puts the version and settings back, so neither carries over into other
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp.Tests.Profiles;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Game.Daos.Counters;
using Calnorex.Game.Daos.Socials;
using Community.CsharpSqlite.SQLiteClient;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Account
{
	/// <summary>
	/// The SQLite DAOs on a database file under the player's data folder, as the context wires
	/// them: one DaoSupport that every DAO shares.
	/// </summary>
	public class PersistenceTests : EngineTest, IDisposable
	{
		/// <summary>
		/// NewCounter looks definitions up by these codes, so every test counter uses one of them.
		/// </summary>
		private const int Liked = 34;
		private const int Shown = 35;

		private readonly DaoSupport daoSupport = new DaoSupport();
		/// <summary>
		/// Read before the constructor overwrites the static, so Dispose can restore it.
		/// </summary>
		private readonly int databaseVersion = ProfileSettings.DatabaseVersion;

		public PersistenceTests()
		{
			ProfileSettings.DatabaseVersion = 1;
			SettingsModel.Instance = new SettingsModel();
			SettingsModel.Instance.AddSettings(new CounterSettings(new Dictionary<int, CounterDefinition>
			{
				{ Liked, new CounterDefinition(Liked, "liked", 0, null, new List<string>()) },
				{ Shown, new CounterDefinition(Shown, "shown", 0, null, new List<string>()) }
			}));
		}

		/// <summary>
		/// Marked new to hide the base Dispose. Since the class lists IDisposable itself, a call
		/// through IDisposable reaches this method, which ends by calling the base.
		/// </summary>
		public new void Dispose()
		{
			// In the counters test this is the second Close on the same DaoSupport.
			daoSupport.Close();
			ProfileSettings.DatabaseVersion = databaseVersion;
			SettingsModel.Instance = null;
			base.Dispose();
		}

		/// <summary>
		/// Built from the registered definition, so Definition.Code reads back as the code given.
		/// </summary>
		private Counter NewCounter(int code, int value)
		{
			return new Counter(SettingsModel.Instance.GetSettings<CounterSettings>().GetCounterDefinition(code), value);
		}

		[Fact]
		public void CountersAreKeptPerUserInTheDatabaseFile()
		{
			// The DAO scopes rows by AppPrefs.UserId, so switching the id changes which counters
			// GetAll returns.
			AppPrefs.UserId = 7;
			GameSQLiteCounterDao dao = new GameSQLiteCounterDao { DaoSupport = daoSupport };
			dao.Insert(NewCounter(Liked, 1));
			dao.Insert(NewCounter(Shown, 3));
			// Update replaces an existing counter: Shown goes from 3 to 4, and the later reads
			// expect 4.
			dao.Update(NewCounter(Shown, 4));

			// Another user of the device starts with no counters, and reads the first one's by id.
			AppPrefs.UserId = 8;
			// The cache is cleared so GetAll for user 8 reads the database and not user 7's cached
			// counters.
			dao.ClearCache();
			Assert.Empty(dao.GetAll());
			// Get takes an explicit user id, so user 7's Shown (4) stays readable while user 8 is
			// current, and user 8 has none yet.
			Assert.Equal(4, dao.Get(7, Shown).Value);
			Assert.Null(dao.Get(8, Shown));
			// Rows written and deleted for user 8 must leave user 7's alone: the reopened DAO
			// still finds 1 and 4.
			dao.Insert(NewCounter(Shown, 1));
			dao.DeleteAll();

			// A new start reads the file again.
			daoSupport.Close();
			AppPrefs.UserId = 7;
			GameSQLiteCounterDao reopened = new GameSQLiteCounterDao { DaoSupport = new DaoSupport() };
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "game.db")));
			// Sorted by code, Liked (34) comes before Shown (35), giving the values 1 and 4.
			Assert.Equal(new[] { 1, 4 }, reopened.GetAll().OrderBy(c => c.Definition.Code).Select(c => c.Value));
			reopened.DaoSupport.Close();
		}

		[Fact]
		public void SocialUsersOfVersionOneComeFromTheirCredentials()
		{
			// A database of version 1 kept the profiles with the credentials.
			daoSupport.Execute("create table credentials (social_network integer, social_id text, name text, email text, gender integer, birthday integer, picture_url text)");
			daoSupport.Insert("insert into credentials values (?, ?, ?, ?, ?, ?, ?)",
				new SqliteParameter("n", SocialNetwork.Facebook.Code), new SqliteParameter("i", "fb1"), new SqliteParameter("a", "Ann"),
				new SqliteParameter("e", "ann@example.com"), new SqliteParameter("g", (int)Gender.Female), new SqliteParameter("b", DBNull.Value), new SqliteParameter("p", DBNull.Value));
			daoSupport.Insert("insert into dao_version values (?, ?)", new SqliteParameter("d", typeof(GameSQLiteSocialUserDao).FullName), new SqliteParameter("v", 1));
			// The version goes up only after the old data is written, which makes the DAO upgrade
			// on first use.
			ProfileSettings.DatabaseVersion = 2;

			GameSQLiteSocialUserDao dao = new GameSQLiteSocialUserDao { DaoSupport = daoSupport };
			// The first Get runs the upgrade. Each field maps across, and the null birthday stays
			// null.
			SocialUser migrated = dao.Get(SocialNetwork.Facebook, "fb1");
			Assert.Equal("Ann", migrated.Name);
			Assert.Equal("ann@example.com", migrated.Email);
			Assert.Equal(Gender.Female, migrated.Gender);
			Assert.Null(migrated.Birthday);
			// Rows are keyed by network and id together, so the same id under another network
			// finds nothing.
			Assert.Null(dao.Get(SocialNetwork.Anonymous, "fb1"));

			// The upgrade runs once: saving again and reopening keeps the one row.
			dao.Save(new SocialUser(SocialNetwork.Facebook, "fb1", "Ann B", null, Gender.Female, new DateTime(2000, 1, 2), "http://pictures/ann"));
			// A second DAO on the same DaoSupport finds version 2 already recorded. The count of
			// one social_user row shows the credentials were not migrated a second time.
			GameSQLiteSocialUserDao reopened = new GameSQLiteSocialUserDao { DaoSupport = daoSupport };
			SocialUser saved = reopened.Get(SocialNetwork.Facebook, "fb1");
			Assert.Equal("Ann B", saved.Name);
			Assert.Null(saved.Email);
			Assert.Equal(new DateTime(2000, 1, 2), saved.Birthday);
			Assert.Equal(1, daoSupport.QueryForNullableInt("select count(*) from social_user"));
		}
	}
}
