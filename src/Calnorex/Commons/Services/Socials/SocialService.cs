/*
 * Device-side state is kept through three DAOs: credentials by user id, social user profiles by
 * network and social id, and the social info cache of id mappings and picture URLs. Sign-in is
 * routed by network: anonymous is handled here, a network with an enabled adapter goes to that
 * adapter, and any other network fails at once with the error code "network". The look-ups share
 * one shape: a coroutine takes the cached answers, asks the server or the adapter only for the
 * missing ones, and saves each answer to the cache. It then fills the result, or copies the error
 * and stops. GetAdapter maps only SocialNetwork.Facebook to an adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Daos.Socials;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Service.Socials.Adapters;
using Calnorex.Commons.Services.Authentication;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Socials
{
    /// <summary>
    /// Signs in to the social networks through their adapters and keeps, per user of this device,
    /// the credentials it signed in with and the profiles of the social users. The anonymous
    /// network needs no adapter: its credentials are made here. Vgn ids and social ids are looked
    /// up on the account server (VgnBaseUrl/socialIds and /vgnIds) and kept in the social info.
    /// </summary>
    public class SocialService : ISocialService
    {
        /// <summary>
        /// Credentials stored per user id on this device.
        /// </summary>
        protected ICredentialsDao CredentialsDao { get; set; }
        /// <summary>
        /// Profiles stored per network and social id.
        /// </summary>
        protected ISocialUserDao SocialUserDao { get; set; }
        /// <summary>
        /// Cache of vgn ids, social ids and picture URLs, filled by the look-ups.
        /// </summary>
        protected ISocialInfoDao SocialInfoDao { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>
        /// The adapter of the Facebook network; a network without an adapter is not enabled.
        /// </summary>
        public ISocialAdapter FacebookAdapter { get; set; }

        #region Users of this device

        public IEnumerable<long> FindUsersIds(SocialNetwork socialNetwork)
        {
            // ToList fixes the ids as stored at the time of the call; their order is the DAO's.
            return CredentialsDao.GetAllByUsersIds().Where(pair => pair.Value.Network == socialNetwork).Select(pair => pair.Key).ToList();
        }

        public Credentials GetCredentials()
        {
            // The current user is the one whose id is in AppPrefs.UserId.
            return GetCredentials(AppPrefs.UserId);
        }

        public Credentials GetCredentials(long userId)
        {
            return CredentialsDao.Get(userId);
        }

        public void SaveCredentials(long userId, Credentials credentials)
        {
            CredentialsDao.Save(userId, credentials);
        }

        public void DeleteCredentials(long userId)
        {
            CredentialsDao.Delete(userId);
        }

        /// <summary>
        /// The profile of the current user; null before the user signed in.
        /// </summary>
        public SocialUser GetSocialUser()
        {
            Credentials credentials = GetCredentials();
            // The profile is looked up under the network and social id of the current credentials.
            return credentials == null ? null : GetSocialUser(credentials.Network, credentials.SocialId);
        }

        public SocialUser GetSocialUser(SocialNetwork socialNetwork, string socialId)
        {
            return SocialUserDao.Get(socialNetwork, socialId);
        }

        public void SaveSocialUser(SocialUser socialUser)
        {
            SocialUserDao.Save(socialUser);
        }

        #endregion

        #region Sign-in

        public bool IsNetworkEnabled(SocialNetwork socialNetwork)
        {
            // Anonymous is always available, whatever adapters are set.
            if (socialNetwork == SocialNetwork.Anonymous)
            {
                return true;
            }
            ISocialAdapter adapter = GetAdapter(socialNetwork);
            // A network with no adapter, or whose adapter is off, is not enabled.
            return adapter != null && adapter.IsEnabled;
        }

        /// <summary>
        /// Anonymous sign-in goes on with the anonymous user of this device, or makes a new one.
        /// </summary>
        public AsyncResult<SocialData> Login(SocialNetwork socialNetwork, bool forceDialog = false)
        {
            if (socialNetwork == SocialNetwork.Anonymous)
            {
                // FirstOrDefault gives 0 when no anonymous user is stored, and 0 is taken to mean
                // none, so fresh credentials are made; when several are stored, the first in the
                // DAO's order is reused.
                long userId = FindUsersIds(SocialNetwork.Anonymous).FirstOrDefault();
                // Anonymous sign-in completes at once, because the AsyncResult is built already
                // holding its data.
                return new AsyncResult<SocialData>(GetAnonymousData(userId == 0 ? null : GetCredentials(userId)));
            }
            if (!IsNetworkEnabled(socialNetwork))
            {
                // Fails without calling any adapter, with the error code "network" and a message
                // naming the network.
                return new AsyncResult<SocialData>("network", socialNetwork + " is not enabled");
            }
            return GetAdapter(socialNetwork).Login(forceDialog);
        }

        public AsyncResult<SocialData> Login(Credentials credentials)
        {
            if (credentials.Network == SocialNetwork.Anonymous)
            {
                // Anonymous credentials passed in are reused as given, keeping their social id.
                return new AsyncResult<SocialData>(GetAnonymousData(credentials));
            }
            if (!IsNetworkEnabled(credentials.Network))
            {
                return new AsyncResult<SocialData>("network", credentials.Network + " is not enabled");
            }
            return GetAdapter(credentials.Network).Login(credentials);
        }

        /// <summary>
        /// An anonymous user is known by an id made on this device.
        /// </summary>
        private SocialData GetAnonymousData(Credentials credentials)
        {
            // A fresh Guid in format "N" becomes the social id. Nothing is saved here, so if these
            // credentials are never saved, the next anonymous login makes yet another id.
            credentials = credentials ?? new Credentials(SocialNetwork.Anonymous, Guid.NewGuid().ToString("N"), string.Empty);
            // A stored profile is preferred; otherwise a bare profile with unknown gender and no
            // other details is built, and it is not saved either.
            SocialUser socialUser = GetSocialUser(credentials.Network, credentials.SocialId)
                ?? new SocialUser(credentials.Network, credentials.SocialId, null, null, Gender.Unknown, null, null);
            return new SocialData(credentials, socialUser);
        }

        private ISocialAdapter GetAdapter(SocialNetwork socialNetwork)
        {
            // Every network other than this one gets null and therefore counts as disabled.
            return socialNetwork == SocialNetwork.Facebook ? FacebookAdapter : null;
        }

        #endregion

        #region Look-ups

        /// <summary>
        /// The ids already known come from the social info; the others are asked of the account
        /// server, which answers {vgnId: {networkAlias: socialId}}.
        /// </summary>
        public AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>> GetSocialIds(IList<long> vgnIds)
        {
            AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>> result = new AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>>();
            // Returned at once and filled in when the coroutine finishes.
            CoroutineRunner.Execute(WaitAndGetSocialIds(vgnIds, result));
            return result;
        }

        private IEnumerator WaitAndGetSocialIds(IList<long> vgnIds, AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>> result)
        {
            Dictionary<long, Dictionary<SocialNetwork, string>> socialIds = new Dictionary<long, Dictionary<SocialNetwork, string>>();
            JSONArray missing = new JSONArray();
            foreach (long vgnId in vgnIds)
            {
                // On a cache hit the stored map is used as is, and no request is made for this id.
                Dictionary<SocialNetwork, string> ids = SocialInfoDao.GetSocialIds(vgnId);
                if (ids != null)
                {
                    socialIds[vgnId] = ids;
                }
                else
                {
                    // Missing ids are gathered so that one request covers them all.
                    missing.Add(vgnId);
                }
            }

            if (missing.Length > 0)
            {
                AsyncResult<JSONObject> answer = new AsyncResult<JSONObject>();
                // The missing ids go as JSON array text in the form field "vgnIds", and the
                // coroutine waits for the request.
                yield return VgnRequest.Post("socialIds", new Dictionary<string, string> { { "vgnIds", missing.ToString() } }, answer);
                if (answer.HasError)
                {
                    // An error fails the whole look-up, including the ids already found in the
                    // cache.
                    result.SetError(answer.ErrorCode, answer.ErrorMessage);
                    yield break;
                }
                foreach (string key in answer.Data.Keys)
                {
                    Dictionary<SocialNetwork, string> ids = new Dictionary<SocialNetwork, string>();
                    JSONObject idsJson = answer.Data.GetObject(key);
                    foreach (string alias in idsJson.Keys)
                    {
                        // Aliases the client doesn't know are dropped, so a vgn id whose aliases
                        // are all unknown still gets an empty map, which is saved and returned.
                        SocialNetwork network = SocialNetwork.GetByAlias(alias);
                        if (network != null)
                        {
                            ids[network] = idsJson.GetString(alias);
                        }
                    }
                    long vgnId = long.Parse(key);
                    // Saved before being added to the result, so the next look-up of this id is a
                    // cache hit.
                    SocialInfoDao.SaveSocialIds(vgnId, ids);
                    socialIds[vgnId] = ids;
                }
            }
            // Ids the server gave no answer for are absent from the result and are asked for again
            // next time.
            result.FillData(socialIds);
        }

        /// <summary>
        /// The server answers {socialId: vgnId} for the ids it knows.
        /// </summary>
        public AsyncResult<Dictionary<string, long>> GetVgnIds(SocialNetwork socialNetwork, IList<string> socialIds)
        {
            AsyncResult<Dictionary<string, long>> result = new AsyncResult<Dictionary<string, long>>();
            CoroutineRunner.Execute(WaitAndGetVgnIds(socialNetwork, socialIds, result));
            return result;
        }

        private IEnumerator WaitAndGetVgnIds(SocialNetwork socialNetwork, IList<string> socialIds, AsyncResult<Dictionary<string, long>> result)
        {
            Dictionary<string, long> vgnIds = new Dictionary<string, long>();
            JSONArray missing = new JSONArray();
            foreach (string socialId in socialIds)
            {
                // Null when the cache holds no vgn id for this social id on that network.
                long? vgnId = SocialInfoDao.GetVgnId(socialNetwork, socialId);
                if (vgnId.HasValue)
                {
                    vgnIds[socialId] = vgnId.Value;
                }
                else
                {
                    missing.Add(socialId);
                }
            }

            if (missing.Length > 0)
            {
                // Sends the network's alias together with the missing social ids as JSON array
                // text.
                Dictionary<string, string> form = new Dictionary<string, string> { { "network", socialNetwork.Alias }, { "socialIds", missing.ToString() } };
                AsyncResult<JSONObject> answer = new AsyncResult<JSONObject>();
                yield return VgnRequest.Post("vgnIds", form, answer);
                if (answer.HasError)
                {
                    result.SetError(answer.ErrorCode, answer.ErrorMessage);
                    yield break;
                }
                foreach (string socialId in answer.Data.Keys)
                {
                    // Each key of the answer is a social id, and its value is the vgn id.
                    long vgnId = answer.Data.GetLong(socialId);
                    SocialInfoDao.SaveVgnId(socialNetwork, socialId, vgnId);
                    vgnIds[socialId] = vgnId;
                }
            }
            // Social ids the server doesn't know are absent from the result and are not cached, so
            // they are asked for again on the next look-up.
            result.FillData(vgnIds);
        }

        /// <summary>
        /// Pictures already known come from the social info; the network's adapter gives the others.
        /// </summary>
        public AsyncResult<Dictionary<string, string>> GetPicturesUrls(SocialNetwork socialNetwork, IList<string> socialIds)
        {
            AsyncResult<Dictionary<string, string>> result = new AsyncResult<Dictionary<string, string>>();
            CoroutineRunner.Execute(WaitAndGetPicturesUrls(socialNetwork, socialIds, result));
            return result;
        }

        private IEnumerator WaitAndGetPicturesUrls(SocialNetwork socialNetwork, IList<string> socialIds, AsyncResult<Dictionary<string, string>> result)
        {
            Dictionary<string, string> urls = new Dictionary<string, string>();
            List<string> missing = new List<string>();
            foreach (string socialId in socialIds)
            {
                string url = SocialInfoDao.GetPictureUrl(socialNetwork, socialId);
                if (url != null)
                {
                    urls[socialId] = url;
                }
                else
                {
                    missing.Add(socialId);
                }
            }

            if (missing.Count > 0)
            {
                // Anonymous is checked separately because IsNetworkEnabled always accepts it, yet
                // it has no adapter to ask.
                if (!IsNetworkEnabled(socialNetwork) || socialNetwork == SocialNetwork.Anonymous)
                {
                    // Fails the whole look-up, even when some URLs were found in the cache.
                    result.SetError("network", "No pictures on " + socialNetwork);
                    yield break;
                }
                // Asks with the current user's credentials, whichever network they belong to.
                AsyncResult<Dictionary<string, string>> answer = GetAdapter(socialNetwork).GetPicturesUrls(GetCredentials(), missing);
                yield return answer;
                if (answer.HasError)
                {
                    result.SetError(answer.ErrorCode, answer.ErrorMessage);
                    yield break;
                }
                // Only the URLs the adapter answers are saved and returned; ids it leaves out stay
                // missing.
                foreach (KeyValuePair<string, string> pair in answer.Data)
                {
                    SocialInfoDao.SavePictureUrl(socialNetwork, pair.Key, pair.Value);
                    urls[pair.Key] = pair.Value;
                }
            }
            result.FillData(urls);
        }

        public AsyncResult<IList<SocialUser>> GetFriendsWithApp()
        {
            Credentials credentials = GetCredentials();
            ISocialAdapter adapter = credentials == null ? null : GetAdapter(credentials.Network);
            // With no signed-in user, or a network without an adapter such as anonymous, this
            // gives an already completed empty list rather than an error.
            return adapter == null ? new AsyncResult<IList<SocialUser>>(new List<SocialUser>()) : adapter.GetFriendsWithApp(credentials);
        }

        public AsyncResult<IList<SocialUser>> GetFriendsWithoutApp()
        {
            Credentials credentials = GetCredentials();
            ISocialAdapter adapter = credentials == null ? null : GetAdapter(credentials.Network);
            // Follows the same rule as GetFriendsWithApp when there is no adapter.
            return adapter == null ? new AsyncResult<IList<SocialUser>>(new List<SocialUser>()) : adapter.GetFriendsWithoutApp(credentials);
        }

        #endregion
    }
}
