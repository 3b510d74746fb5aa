using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Calnorex.Commons.Backend.Communication.Login.Actions;
using Calnorex.Commons.Daos.Authentication;
using Calnorex.Commons.Models.Authentication;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Authentication
{
    /// <summary>
    /// Keeps the sessions of the users signed in on this device and signs users in on the
    /// account server. A login posts to VgnBaseUrl/login the form {action, network (alias),
    /// socialId, token, request (the action's JSON)} and reads the data {userId, vgnId, token},
    /// or {users: [...]} when the credentials belong to another user than the one the request
    /// names.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected ISessionDao SessionDao { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>
        /// The session of the current user (AppPrefs.UserId), null when there is none.
        /// </summary>
        public Session GetSession()
        {
            return GetSession(AppPrefs.UserId);
        }

        public Session GetSession(long userId)
        {
            return SessionDao.Get(userId);
        }

        public void SaveSession(Session session)
        {
            SessionDao.Save(session);
        }

        public AsyncResult<Session> NativeLogin(Credentials credentials, ILoginAction loginAction)
        {
            AsyncResult<Session> result = new AsyncResult<Session>();
            CoroutineRunner.Execute(WaitAndLogin(credentials, loginAction, result));
            return result;
        }

        private IEnumerator WaitAndLogin(Credentials credentials, ILoginAction loginAction, AsyncResult<Session> result)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form.Add("action", loginAction.Name);
            form.Add("network", credentials.Network.Alias);
            form.Add("socialId", credentials.SocialId);
            form.Add("token", credentials.Token);
            form.Add("request", loginAction.RequestJson.ToString());
            log.InfoFormat("Login {0} with {1}", loginAction.Name, credentials);

            AsyncResult<JSONObject> answer = new AsyncResult<JSONObject>();
            yield return VgnRequest.Post("login", form, answer);
            if (answer.HasError)
            {
                result.SetError(answer.ErrorCode, answer.ErrorMessage);
                yield break;
            }

            JSONObject json = answer.Data;
            JSONArray users = json.GetArray("users");
            result.FillData(users != null ? new Session(users) : new Session(json.GetLong("userId"), json.GetLong("vgnId"), json.GetString("token")));
        }
    }
}
