using Calnorex.Commons.Backend.Communication.Login.Actions;
using Calnorex.Commons.Models.Authentication;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Authentication
{
    /// <summary>
    /// Stores sessions and logs in to the server.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Gets a cached session.
        /// </summary>
        Session GetSession();
        /// <summary>
        /// Gets the cached session of a given user.
        /// </summary>
        Session GetSession(long userId);

        /// <summary>
        /// Saves or updates a session.
        /// </summary>
        void SaveSession(Session session);

        /// <summary>
        /// Executes a login call to the server and deserializes the token into a session.
        /// </summary>
        AsyncResult<Session> NativeLogin (Credentials credentials, ILoginAction loginAction);
    }
}
