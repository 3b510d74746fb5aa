/*
 * Declares the social service. It stores credentials per user id, keeps social users keyed by
 * network and social id, and runs asynchronous login and credential refresh. Login names the
 * network explicitly, and forceDialog defaults to false.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Social;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Social {
	public interface ISocialService {

		/// <summary>
		/// Returns the ids of the users linked to the given network.
		/// </summary>
		IEnumerable<long> FindUsersIds(SocialNetwork socialNetwork);

		Credentials GetCredentials();

		Credentials GetCredentials(long userId);

		void SaveCredentials(long userId, Credentials credentials);

		void DeleteCredentials(long userId);

		SocialUser GetSocialUser();

		SocialUser GetSocialUser(SocialNetwork socialNetwork, string socialId);

		void SaveSocialUser(SocialUser socialUser);

		AsyncResult<SocialData> Login(SocialNetwork socialNetwork, bool forceDialog = false);

		AsyncResult<Credentials> Refresh(Credentials credentials);
	}
}
