/*
 * Stores string values by key for the user in AppPrefs.UserId in a SQLite user_info table, and
 * mirrors them in a dictionary that is loaded lazily. The first read loads all of that user's rows
 * into the cache. Save tries Update and falls back to Insert when no row changed. Insert and
 * Update keep an already-loaded cache in step, and DeleteAll drops it so the next read reloads
 * from the table.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Daos;
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Models.Preferences;
using System.Data.Common;

namespace Calnorex.Game.Daos.Users
{
	public class SQLiteUserInfoDao :
		SQLiteDao<Dictionary<string,string>>,
		IUserInfoDao
	{
		

		/// <summary>
		/// The composite primary key allows one value per key per user, so inserting an existing
		/// pair conflicts; Save avoids this by trying Update first.
		/// </summary>
		private const string CreateSql = "create table if not exists user_info (user_id integer, id text, value text, primary key (user_id, id))";

		private const string SelectSql = "select id, value from user_info where user_id = ?";
		private const string InsertSql = "insert into user_info (user_id, id, value) values (?, ?, ?)";

		private const string UpdateSql =
			"update user_info set value = ? where user_id = ? and id = ?";

		private const string DeleteAllSql = "delete from user_info where user_id = ?";

		protected IRowMapper<string> rowMapper = new PrefsRowMapper ();

		public SQLiteUserInfoDao () : base ()
		{

		}

		/// <summary>
		/// Only the create statement is yielded, whatever oldVersion is; "if not exists" makes
		/// running it again harmless.
		/// </summary>
		protected override IEnumerable<string> GetUpgradeSqls (int oldVersion)
		{
			yield return CreateSql;

		}

		protected virtual Dictionary<string, string> GetCache ()
		{
			if (cache == null) {
				var p1 = new SqliteParameter ("userId", AppPrefs.UserId);
				// PrefsRowMapper supplies the value column for each of the user's rows.
				cache = DaoSupport.QueryForDictionary (rowMapper, 0, SelectSql, p1);
			}
			return cache;
		}

		public virtual string GetValue (string key)
		{

			string value;
			if (GetCache ().TryGetValue (key, out value)) {
				return value;
			}
			return null;
		}

		public virtual void Save (string key, string value)
		{
			// Zero affected rows means the key is new: a first Save("x", "1") inserts, and a
			// second Save("x", "2") updates.
			int affectedRows = Update (key, value);
			if (affectedRows == 0) {
				Insert (key, value);
			}
		}

		public virtual void Insert (string key, string value)
		{
			var p1 = new SqliteParameter ("userId", AppPrefs.UserId);
			var p2 = new SqliteParameter ("key", key);
			var p3 = new SqliteParameter ("value", value);
			DaoSupport.Insert (InsertSql, p1, p2, p3);
			if (cache != null) {
				// Only a loaded cache is touched; through Save this runs only when no row existed,
				// so the key is not already present.
				cache.Add (key, value);
			}
		}

		public virtual int Update (string key, string value)
		{
			
			var p1 = new SqliteParameter ("userId", AppPrefs.UserId);
			var p2 = new SqliteParameter ("value", value);
			var p3 = new SqliteParameter ("key", key);
			// Parameters bind by position, so they are passed as value, userId, key to match the
			// placeholders in UpdateSql.
			int updated = DaoSupport.Update (UpdateSql, p2, p1, p3);
			if (updated > 0 && cache != null) {
				cache [key] = value;
			}
			return updated;
		}

		public virtual void DeleteAll ()
		{
			
			var p1 = new SqliteParameter ("userId", AppPrefs.UserId);
			DaoSupport.Delete (DeleteAllSql, p1);
			// Setting the cache to null rather than emptying it makes the next GetCache reload
			// from the table.
			cache = null;
		}

		protected class PrefsRowMapper : IRowMapper<string>
		{
			public PrefsRowMapper ()
			{
			}

			#region IRowMapper implementation

			public string MapRow (DbDataReader reader)
			{
				// Column 1 is the value in "select id, value"; column 0 is the id.
				return reader.GetString (1);
			}

			#endregion
		}
	}

}
