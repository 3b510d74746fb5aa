/*
 * Extends the base social user schema upgrade: every base upgrade statement is yielded first, then
 * one extra data copy runs for databases upgrading from version 1.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos.Social;

namespace Calnorex.Game.Daos.Social
{
    public class GameSQLiteSocialUserDao : SQLiteSocialUserDao
    {
        public GameSQLiteSocialUserDao() : base()
        {
        }

    	protected override IEnumerable<string> GetUpgradeSqls(int oldVersion)
        {
			var baseUpgradeSqls = base.GetUpgradeSqls(oldVersion).GetEnumerator();
			while(baseUpgradeSqls.MoveNext())
			{
				yield return baseUpgradeSqls.Current;
			}

            // Only a version 1 database gets this step. It copies each credentials row into
            // social_user and fills the last column with 0.
            if (oldVersion == 1)
            {
                yield return "insert into social_user select social_network, social_id, name, email, gender, birthday, picture_url, 0 from credentials";
            }
        }
    }
}
