/*
 * Declares a social network adapter: an enabled flag plus asynchronous login and credential
 * refresh.
 */
using Calnorex.Commons.Models.Social;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Service.Social.Adapters {
	public interface ISocialAdapter  {
		bool IsEnabled { get; }

		AsyncResult<SocialData> Login(bool forceDialog);

		AsyncResult<Credentials> Refresh(Credentials credentials);
	}
}
