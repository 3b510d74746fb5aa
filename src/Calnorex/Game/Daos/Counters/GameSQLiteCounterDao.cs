/*
 * Reads one counter quantity for a user and code from SQLite and pairs it with that code's counter
 * definition from the global settings. If the query gives no value, Get returns null instead of a
 * counter.
 */
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;

namespace Calnorex.Game.Daos.Counters
{
	public class GameSQLiteCounterDao : SQLiteCounterDao, ICounterDao, IGameCounterDao
	{
		private const string SelectByUserIdSql = "select quantity from counter where user_id = ? and code = ?";

		public Counter Get(long userId, int code)
		{
			// The ? placeholders are positional, so the parameters are passed in the same order as
			// the SQL: user id first, then code.
			SqliteParameter userIdParameter = new SqliteParameter("userId", userId);
			SqliteParameter codeParameter = new SqliteParameter("code", code);

			int? quantity = DaoSupport.QueryForNullableInt(SelectByUserIdSql, userIdParameter, codeParameter);
			if (quantity.HasValue)
			{
				CounterSettings settings = SettingsModel.Instance.GetSettings<CounterSettings>();
				CounterDefinition definition = settings.GetCounterDefinition(code);

				return new Counter(definition, quantity.Value);
			}

			return null;
		}
	}
}
