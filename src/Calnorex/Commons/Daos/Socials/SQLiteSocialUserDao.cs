/*
 * Reads and saves social user profiles in a SQLite table keyed by network code and social id, with
 * a dictionary cache keyed by the same pair joined into a string. Get checks the cache first and
 * queries the table only on a miss. Save writes the row with insert or replace, so it both adds
 * and overwrites, then updates the cache. Nullable fields are stored as SQL NULL and birthdays as
 * timestamps.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Daos.Socials
{
    /// <summary>
    /// The profiles of the social users signed in on this device, in the social_user table, one
    /// row a network and social id. Birthdays and the time of the last save are timestamps.
    /// </summary>
    public class SQLiteSocialUserDao : SQLiteDao<Dictionary<string, SocialUser>>, ISocialUserDao
    {
        private const string CreateSql = "create table if not exists social_user (social_network integer, social_id text, name text, email text, gender integer, birthday integer, picture_url text, updated_on integer, primary key (social_network, social_id))";
        private const string SelectSql = "select social_network, social_id, name, email, gender, birthday, picture_url from social_user where social_network = ? and social_id = ?";
        private const string SaveSql = "insert or replace into social_user (social_network, social_id, name, email, gender, birthday, picture_url, updated_on) values (?, ?, ?, ?, ?, ?, ?, ?)";

        protected override IEnumerable<string> GetUpgradeSqls(int oldVersion)
        {
            yield return CreateSql;
        }

        public SocialUser Get(SocialNetwork network, string socialId)
        {
            cache = cache ?? new Dictionary<string, SocialUser>();
            SocialUser socialUser;
            if (!cache.TryGetValue(GetKey(network, socialId), out socialUser))
            {
                socialUser = DaoSupport.QueryForObject(new SocialUserRowMapper(), SelectSql, new SqliteParameter("network", network.Code), new SqliteParameter("socialId", socialId));
                // A missing row is not cached, so asking again for an unknown user queries the
                // table each time.
                if (socialUser != null)
                {
                    cache[GetKey(network, socialId)] = socialUser;
                }
            }
            return socialUser;
        }

        public void Save(SocialUser socialUser)
        {
            // The parameters follow the column order of SaveSql. Null strings and an absent
            // birthday become DBNull, gender becomes its int value, and updated_on gets the
            // current time, which SelectSql never reads back.
            DaoSupport.Update(SaveSql,
                new SqliteParameter("network", socialUser.Network.Code),
                new SqliteParameter("socialId", socialUser.SocialId),
                new SqliteParameter("name", (object)socialUser.Name ?? DBNull.Value),
                new SqliteParameter("email", (object)socialUser.Email ?? DBNull.Value),
                new SqliteParameter("gender", (int)socialUser.Gender),
                new SqliteParameter("birthday", socialUser.Birthday.HasValue ? (object)DateTimeHelper.GetTimestamp(socialUser.Birthday.Value) : DBNull.Value),
                new SqliteParameter("pictureUrl", (object)socialUser.PictureUrl ?? DBNull.Value),
                new SqliteParameter("updatedOn", DateTimeHelper.GetTimestamp(DateTimeHelper.Current())));
            // The cache may not exist yet if Save runs before any Get, hence the same lazy
            // creation.
            cache = cache ?? new Dictionary<string, SocialUser>();
            cache[GetKey(socialUser.Network, socialUser.SocialId)] = socialUser;
        }

        private static string GetKey(SocialNetwork network, string socialId)
        {
            // Network code 3 and id abc give the key 3:abc.
            return network.Code + ":" + socialId;
        }

        protected class SocialUserRowMapper : IRowMapper<SocialUser>
        {
            public SocialUser MapRow(DbDataReader reader)
            {
                // Columns are read in SelectSql order. Only name, email, birthday and picture URL
                // are checked for NULL; the rest are read as always present.
                return new SocialUser(
                    SocialNetwork.GetByCode(reader.GetInt32(0)),
                    reader.GetString(1),
                    reader.IsDBNull(2) ? null : reader.GetString(2),
                    reader.IsDBNull(3) ? null : reader.GetString(3),
                    (Gender)reader.GetInt32(4),
                    reader.IsDBNull(5) ? (DateTime?)null : DateTimeHelper.GetDateTime(reader.GetInt64(5)),
                    reader.IsDBNull(6) ? null : reader.GetString(6));
            }
        }
    }
}
