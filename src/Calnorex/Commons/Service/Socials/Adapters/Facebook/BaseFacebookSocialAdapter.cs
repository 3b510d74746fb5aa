// Stands in for the Facebook sign-in: no Facebook SDK is present, so this adapter answers
// "not signed in" to every login and dialog, and the game plays on as a guest.
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Service.Socials.Adapters.Facebook
{
    /// <summary>
    /// The Facebook adapter: sign-in, pictures, friends and the dialogs (such as "pay") that the
    /// store adapter opens.
    /// </summary>
    public class BaseFacebookSocialAdapter : ISocialAdapter
    {
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string NotSignedIn = "Not signed in to Facebook";

        public bool IsEnabled
        {
            get { return true; }
        }

        public AsyncResult<SocialData> Login(bool forceDialog)
        {
            log.InfoFormat("Facebook login (dialog {0}): not signed in", forceDialog);
            return new AsyncResult<SocialData>("login", NotSignedIn);
        }

        public AsyncResult<SocialData> Login(Credentials credentials)
        {
            log.InfoFormat("Facebook login of {0}: not signed in", credentials);
            return new AsyncResult<SocialData>("login", NotSignedIn);
        }

        public AsyncResult<Dictionary<string, string>> GetPicturesUrls(Credentials credentials, IList<string> socialIds)
        {
            return new AsyncResult<Dictionary<string, string>>("login", NotSignedIn);
        }

        public AsyncResult<IList<SocialUser>> GetFriendsWithApp(Credentials credentials)
        {
            return new AsyncResult<IList<SocialUser>>("login", NotSignedIn);
        }

        public AsyncResult<IList<SocialUser>> GetFriendsWithoutApp(Credentials credentials)
        {
            return new AsyncResult<IList<SocialUser>>("login", NotSignedIn);
        }

        /// <summary>
        /// Opens a Facebook dialog; the callback gets the dialog's answer and an error, here
        /// always no answer.
        /// </summary>
        public void ShowDialog(string method, Dictionary<string, string> parameters, Action<object, string> callback)
        {
            log.InfoFormat("Facebook dialog {0}: not signed in", method);
            callback(null, NotSignedIn);
        }
    }
}
