/*
 * Maps a social network and social id to a long vgnId, and a vgnId back to its social ids per
 * network. It also stores picture URLs per social id and two friend lists, split by whether the
 * friends have the app.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Socials;

#endregion

namespace Calnorex.Commons.Daos.Socials
{
    public interface ISocialInfoDao
    {
        /// <summary>
        /// The nullable return leaves room for a network and id pair that has no stored vgnId.
        /// </summary>
        long? GetVgnId(SocialNetwork socialNetwork, string socialId);

        void SaveVgnId(SocialNetwork socialNetwork, string socialId, long vgnId);

        Dictionary<SocialNetwork, string> GetSocialIds(long vgnId);

        void SaveSocialIds(long vgnId, Dictionary<SocialNetwork, string> socialIds);

        string GetPictureUrl(SocialNetwork socialNetwork, string socialId);

        void SavePictureUrl(SocialNetwork socialNetwork, string socialId, string pictureUrl);

        IList<SocialUser> GetFriendsWithApp();

        void SaveFriendsWithApp(IList<SocialUser> friends);

        IList<SocialUser> GetFriendsWithoutApp();

        void SaveFriendsWithoutApp(IList<SocialUser> friends);
    }
}
