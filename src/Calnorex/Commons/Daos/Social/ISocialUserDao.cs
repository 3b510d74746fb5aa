/*
 * Declares lookup of a social user by network and social id, and saving one.
 */
using Calnorex.Commons.Models.Social;

namespace Calnorex.Commons.Daos.Social {
	public interface ISocialUserDao {
		SocialUser Get(SocialNetwork network, string socialId);

		void Save(SocialUser socialUser);
	}
}
