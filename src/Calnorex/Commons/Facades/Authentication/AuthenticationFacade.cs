using System;
using System.Collections;
using System.Linq;
using Calnorex.Commons.Applications;
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Backend.Communication.Login.Actions;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Authentication;
using Calnorex.Commons.Models.Authentication;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Services.Authentication;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Facades.Authentication
{
    /// <summary>
    /// Signs the player in: with a social network, or anonymously as a guest. When the network's
    /// account belongs to another user than the one playing, the player chooses which user to go
    /// on with and confirms it; a sign-in that changes the user reloads the game for that user.
    /// The game asks the player through the abstract methods.
    /// </summary>
    public abstract class AuthenticationFacade : BaseFacade
    {
        /// <summary>
        /// The error code of a sign-in that the player called off.
        /// </summary>
        public const string Cancelled = "canc";

        #region Dependencies

        protected IAuthenticationService AuthenticationService { get; set; }
        protected ISocialService SocialService { get; set; }
        protected IApplicationManager ApplicationManager { get; set; }
        protected BasicEventManager BasicEventManager { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>
        /// Set in the context for a build whose host signs the player in, where the game neither
        /// signs in nor out.
        /// </summary>
        public bool FixedUser { get; set; }

        #endregion

        #region Game dialogs

        /// <summary>
        /// Asks the player whether the social user is them.
        /// </summary>
        protected abstract AsyncResult<bool> ConfirmIdentity(SocialUser socialUser);

        protected abstract AsyncResult<MergerUser> ChooseUser(MergerOptions options);

        protected abstract AsyncResult<bool> ConfirmMerge(MergerUser chosenUser);

        /// <summary>
        /// Reads one of the users of a merge answer; getNetwork gives a user's network by id.
        /// </summary>
        protected abstract MergerUser MapMergerUser(JSONObject json, Func<long, SocialNetwork> getNetwork);

        #endregion

        #region Queries

        /// <summary>
        /// The network the current user signed in with; null before anyone signed in.
        /// </summary>
        public SocialNetwork GetCurrentSocialNetwork()
        {
            Credentials credentials = SocialService.GetCredentials();
            return credentials == null ? null : credentials.Network;
        }

        public bool IsNetworkEnabled(SocialNetwork network)
        {
            return SocialService.IsNetworkEnabled(network);
        }

        public bool IsFixedUser()
        {
            return FixedUser;
        }

        #endregion

        #region Sign-in

        /// <summary>
        /// Signs in the user of this device on the server, at start: with the credentials it
        /// last signed in with, or as a new guest when there are none.
        /// </summary>
        public AsyncResult<Session> CompleteAuthentication()
        {
            Session session = AuthenticationService.GetSession();
            if (session != null)
            {
                return new AsyncResult<Session>(session);
            }
            AsyncResult<Session> result = new AsyncResult<Session>();
            CoroutineRunner.Execute(WaitAndCompleteAuthentication(result));
            return result;
        }

        private IEnumerator WaitAndCompleteAuthentication(AsyncResult<Session> result)
        {
            Credentials credentials = SocialService.GetCredentials();
            AsyncResult<SocialData> login = credentials == null ? SocialService.Login(SocialNetwork.Anonymous) : SocialService.Login(credentials);
            yield return login;
            if (login.HasError)
            {
                result.SetError(login.ErrorCode, login.ErrorMessage);
                yield break;
            }

            AsyncResult<Session> nativeLogin = AuthenticationService.NativeLogin(login.Data.Credentials, new LoginAction(LoginAction.Login, AppPrefs.UserId));
            yield return nativeLogin;
            if (nativeLogin.HasError || nativeLogin.Data.MergeUsers != null)
            {
                result.SetError(nativeLogin.ErrorCode ?? "merge", nativeLogin.ErrorMessage ?? "The server asks for a merge");
                yield break;
            }
            SignIn(nativeLogin.Data, login.Data);
            result.FillData(nativeLogin.Data);
        }

        /// <summary>
        /// Signs in with a network; anonymous goes on with the guest of this device, or starts a
        /// new game. Fails with Cancelled when the player calls it off.
        /// </summary>
        public AsyncResult<bool> Authenticate(SocialNetwork network)
        {
            AsyncResult<bool> result = new AsyncResult<bool>();
            CoroutineRunner.Execute(WaitAndAuthenticate(network, result));
            return result;
        }

        private IEnumerator WaitAndAuthenticate(SocialNetwork network, AsyncResult<bool> result)
        {
            AsyncResult<SocialData> login = SocialService.Login(network, true);
            yield return login;
            if (login.HasError)
            {
                result.SetError(login.ErrorCode, login.ErrorMessage);
                yield break;
            }

            AsyncResult<bool> confirmed = ConfirmIdentity(login.Data.SocialUser);
            yield return confirmed;
            if (!confirmed.Success || !confirmed.Data)
            {
                result.SetError(Cancelled, "Identity not confirmed");
                yield break;
            }

            // A guest goes on with the guest of this device; a network joins the user playing.
            long userId = network == SocialNetwork.Anonymous ? SocialService.FindUsersIds(SocialNetwork.Anonymous).FirstOrDefault() : AppPrefs.UserId;
            AsyncResult<Session> nativeLogin = AuthenticationService.NativeLogin(login.Data.Credentials, new LoginAction(LoginAction.Login, userId));
            yield return nativeLogin;

            if (nativeLogin.Success && nativeLogin.Data.MergeUsers != null)
            {
                SocialNetwork currentNetwork = GetCurrentSocialNetwork();
                Func<long, SocialNetwork> getNetwork = id => id == AppPrefs.UserId ? currentNetwork : network;
                JSONArray users = nativeLogin.Data.MergeUsers;
                AsyncResult<MergerUser> chosen = ChooseUser(new MergerOptions(MapMergerUser(users[0].Obj, getNetwork), MapMergerUser(users[1].Obj, getNetwork)));
                yield return chosen;
                if (chosen.HasError)
                {
                    result.SetError(chosen.ErrorCode, chosen.ErrorMessage);
                    yield break;
                }
                AsyncResult<bool> merge = ConfirmMerge(chosen.Data);
                yield return merge;
                if (!merge.Success || !merge.Data)
                {
                    result.SetError(Cancelled, "Merge not confirmed");
                    yield break;
                }
                nativeLogin = AuthenticationService.NativeLogin(login.Data.Credentials, new LoginAction(LoginAction.Select, chosen.Data.UserId));
                yield return nativeLogin;
            }

            if (nativeLogin.HasError || nativeLogin.Data.MergeUsers != null)
            {
                result.SetError(nativeLogin.ErrorCode ?? "merge", nativeLogin.ErrorMessage ?? "The server asks for a merge again");
                yield break;
            }
            bool userChanged = SignIn(nativeLogin.Data, login.Data);
            result.FillData(true);
            if (userChanged)
            {
                ApplicationManager.ReloadApplication();
            }
        }

        /// <summary>
        /// Keeps the session and what the user signed in with, and makes the user the current
        /// one; true when that changed the user.
        /// </summary>
        private bool SignIn(Session session, SocialData socialData)
        {
            AuthenticationService.SaveSession(session);
            SocialService.SaveCredentials(session.UserId, socialData.Credentials);
            SocialService.SaveSocialUser(socialData.SocialUser);

            long oldUserId = AppPrefs.UserId;
            if (oldUserId == session.UserId)
            {
                return false;
            }
            log.InfoFormat("User {0} signed in with {1}", session.UserId, socialData.Credentials);
            AppPrefs.UserId = session.UserId;
            BasicEventManager.Dispatch(this, new SignInEventArgs(oldUserId, session.UserId));
            return true;
        }

        /// <summary>
        /// Drops a user that the server disabled; the game starts again as a new guest.
        /// </summary>
        public void DisableUser(long userId)
        {
            log.WarnFormat("User {0} disabled", userId);
            SocialService.DeleteCredentials(userId);
            if (AppPrefs.UserId == userId)
            {
                AppPrefs.UserId = 0;
            }
            ApplicationManager.ReloadApplication();
        }

        #endregion
    }
}
