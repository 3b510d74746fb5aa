/*
 * Looks up a social user by network and social id, and saves one.
 */
#region

using Calnorex.Commons.Models.Socials;

#endregion

namespace Calnorex.Commons.Daos.Socials
{
    public interface ISocialUserDao
    {
        SocialUser Get(SocialNetwork network, string socialId);

        void Save(SocialUser socialUser);
    }
}
