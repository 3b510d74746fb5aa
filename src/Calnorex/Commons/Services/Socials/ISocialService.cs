/*
 * Social-network login and identity bookkeeping. Credentials can be fetched, saved and deleted per
 * long user id, and SocialUser records are fetched and saved. Calls that return AsyncResult
 * deliver their data later. Login takes either a SocialNetwork, with forceDialog defaulting to
 * false, or existing Credentials. GetSocialIds maps user ids to per-network ids, GetVgnIds maps
 * the other way for one network, and GetPicturesUrls maps social ids to URL strings. The two
 * friend queries split friends by having the app or not.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Socials
{
	public interface ISocialService
	{
		IEnumerable<long> FindUsersIds(SocialNetwork socialNetwork);

		Credentials GetCredentials ();

		Credentials GetCredentials (long userId);

		void SaveCredentials (long userId, Credentials credentials);

		void DeleteCredentials (long userId);

		SocialUser GetSocialUser ();

		SocialUser GetSocialUser (SocialNetwork socialNetwork, string socialId);

		void SaveSocialUser (SocialUser socialUser);

		bool IsNetworkEnabled (SocialNetwork socialNetwork);

		AsyncResult<SocialData> Login (SocialNetwork socialNetwork, bool forceDialog = false);

		AsyncResult<SocialData> Login (Credentials credentials);

		AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>> GetSocialIds(IList<long> vgnIds);

		AsyncResult<Dictionary<string, long>> GetVgnIds(SocialNetwork socialNetwork, IList<string> socialIds);

		AsyncResult<Dictionary<string, string>> GetPicturesUrls(SocialNetwork socialNetwork, IList<string> socialIds);

		AsyncResult<IList<SocialUser>> GetFriendsWithApp ();

		AsyncResult<IList<SocialUser>> GetFriendsWithoutApp ();
	}
}
