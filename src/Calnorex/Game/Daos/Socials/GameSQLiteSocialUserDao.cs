/*
 * Appends a game-specific step to the social user table upgrade. When upgrading from version 1,
 * rows are copied from credentials into social_user after the base statements.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos.Socials;

namespace Calnorex.Game.Daos.Socials
{
	/// <summary>
	/// An implementation of the social user DAO. Supports migration.
	/// </summary>
	public class GameSQLiteSocialUserDao : SQLiteSocialUserDao
	{
		protected override IEnumerable<string> GetUpgradeSqls(int oldVersion)
		{
			foreach (string upgradeSql in base.GetUpgradeSqls(oldVersion))
			{
				yield return upgradeSql;
			}

			if (oldVersion == 1)
			{
				// The trailing 0 fills the last social_user column for every copied row.
				yield return "insert into social_user select social_network, social_id, name, email, gender, birthday, picture_url, 0 from credentials";
			}
		}
	}
}
