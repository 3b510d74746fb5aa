/*
 * Social network adapter with an enabled flag and two kinds of login, by dialog or by credentials,
 * each yielding social data. Using credentials, it also gives asynchronous lookups of picture URLs
 * for a list of social ids and of friends with or without the app.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Service.Socials.Adapters
{
    public interface ISocialAdapter
    {
        bool IsEnabled { get; } 
        AsyncResult<SocialData> Login(bool forceDialog);
        AsyncResult<SocialData> Login(Credentials credentials);
        AsyncResult<Dictionary<string, string>> GetPicturesUrls (Credentials credentials, IList<string> socialIds);
        AsyncResult<IList<SocialUser>> GetFriendsWithApp (Credentials credentials);
        AsyncResult<IList<SocialUser>> GetFriendsWithoutApp (Credentials credentials);
    }
}
