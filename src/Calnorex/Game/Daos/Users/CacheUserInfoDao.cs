/*
 * Exposes a string-to-string KeyValueCacheDao under the IUserInfoDao contract, adding nothing to
 * the base class.
 */
using Calnorex.Commons.Daos;
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Models.Preferences;
using System.Data.Common;

namespace Calnorex.Game.Daos.Users
{
	public class CacheUserInfoDao : KeyValueCacheDao<string, string>, IUserInfoDao
	{
		public CacheUserInfoDao () : base()
		{
		}

	}
}
