/*
 * Stores counters in a SQLite table keyed by user id and counter code, with an in-memory
 * dictionary by code for the current user. Reads go through GetCache, which loads every row once.
 * Insert and Update write the row first and then the cache, so a failed write leaves the cache
 * untouched.
 */
using System.Collections.Generic;
using System.Data.Common;
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;

namespace Calnorex.Commons.Daos.Counters
{
    /// <summary>
    /// The counters of the current user (AppPrefs.UserId) in the counter table, read once into
    /// the cache by code.
    /// </summary>
    public class SQLiteCounterDao : SQLiteDao<Dictionary<int, Counter>>, ICounterDao
    {
        private const string CreateSql = "create table if not exists counter (user_id integer, code integer, quantity integer, primary key (user_id, code))";
        private const string SelectSql = "select code, quantity from counter where user_id = ?";
        private const string InsertSql = "insert into counter (user_id, code, quantity) values (?, ?, ?)";
        private const string UpdateSql = "update counter set quantity = ? where user_id = ? and code = ?";
        private const string DeleteAllSql = "delete from counter where user_id = ?";

        protected override IEnumerable<string> GetUpgradeSqls(int oldVersion)
        {
            // Every version yields the same create statement, and its if not exists makes running
            // it again harmless.
            yield return CreateSql;
        }

        protected Dictionary<int, Counter> GetCache()
        {
            // The cache loads only when it is null, so the user id read on that first load stays
            // in effect until DeleteAll resets the cache.
            if (cache == null)
            {
                cache = new Dictionary<int, Counter>();
                foreach (Counter counter in DaoSupport.QueryForList(new CounterRowMapper(), SelectSql, new SqliteParameter("userId", AppPrefs.UserId)))
                {
                    cache[counter.Definition.Code] = counter;
                }
            }
            return cache;
        }

        public IEnumerable<Counter> GetAll()
        {
            return GetCache().Values;
        }

        public Counter Get(int code)
        {
            Counter counter;
            return GetCache().TryGetValue(code, out counter) ? counter : null;
        }

        public void Insert(Counter counter)
        {
            // A second insert for the same user and code violates the primary key, and the cache
            // is written only if the insert returns.
            DaoSupport.Insert(InsertSql, new SqliteParameter("userId", AppPrefs.UserId), new SqliteParameter("code", counter.Definition.Code), new SqliteParameter("quantity", counter.Value));
            GetCache()[counter.Definition.Code] = counter;
        }

        public void Update(Counter counter)
        {
            // The values follow the order of the question marks in UpdateSql, so quantity comes
            // before user id and code.
            DaoSupport.Update(UpdateSql, new SqliteParameter("quantity", counter.Value), new SqliteParameter("userId", AppPrefs.UserId), new SqliteParameter("code", counter.Definition.Code));
            GetCache()[counter.Definition.Code] = counter;
        }

        public void DeleteAll()
        {
            DaoSupport.Delete(DeleteAllSql, new SqliteParameter("userId", AppPrefs.UserId));
            cache = null;
        }

        protected class CounterRowMapper : IRowMapper<Counter>
        {
            public Counter MapRow(DbDataReader reader)
            {
                // Column 0 is the code, turned back into its definition through the counter
                // settings, and column 1 is the quantity, in the order SelectSql gives them.
                return new Counter(SettingsModel.Instance.GetSettings<CounterSettings>().GetCounterDefinition(reader.GetInt32(0)), reader.GetInt32(1));
            }
        }
    }
}
