/*
 * Finds picture URLs for other players from their vgn ids by running coroutines through
 * CoroutineRunner. It asks SocialService for each player's ids per network, groups the ids by
 * network, fetches pictures one network at a time, and maps each picture back to its vgn id.
 * Results come back as AsyncResult objects that are later filled or failed. The single-player
 * lookup is built on the batch lookup. Both SocialService and CoroutineRunner must be set before
 * any call.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Facades.Socials
{
    /// <summary>
    /// The player's social profile and the pictures of other players, found by their vgn ids.
    /// </summary>
    public class SocialFacade : BaseFacade
    {
        protected ISocialService SocialService { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        public SocialUser GetSocialUser()
        {
            return SocialService.GetSocialUser();
        }

        /// <summary>
        /// Fails when the player has no picture on any network.
        /// </summary>
        public AsyncResult<string> GetPictureUrl(long vgnId)
        {
            AsyncResult<string> result = new AsyncResult<string>();
            AsyncResult<Dictionary<long, string>> urls = GetPicturesUrls(new List<long> { vgnId });
            // Once the batch result is done, the callback turns it into a single URL for vgnId, or
            // into an error.
            CoroutineRunner.ExecuteAsync(urls, done =>
            {
                string url;
                if (done.HasError)
                {
                    result.SetError(done.ErrorCode, done.ErrorMessage);
                }
                else if (done.Data.TryGetValue(vgnId, out url))
                {
                    result.FillData(url);
                }
                else
                {
                    // A successful batch with no entry for vgnId becomes an error with code
                    // "picture", so a missing picture is reported as a failure rather than as
                    // null.
                    result.SetError("picture", "No picture of " + vgnId);
                }
            });
            return result;
        }

        /// <summary>
        /// The picture of each player that has one, by vgn id, taken from the networks (other
        /// than the anonymous one) the player has an id on.
        /// </summary>
        public AsyncResult<Dictionary<long, string>> GetPicturesUrls(IList<long> vgnIds)
        {
            AsyncResult<Dictionary<long, string>> result = new AsyncResult<Dictionary<long, string>>();
            CoroutineRunner.Execute(WaitAndGetPicturesUrls(vgnIds, result));
            return result;
        }

        /// <summary>
        /// Any failed request fails the whole result right away. URLs gathered before the failure
        /// are discarded, so callers never get a partial dictionary.
        /// </summary>
        private IEnumerator WaitAndGetPicturesUrls(IList<long> vgnIds, AsyncResult<Dictionary<long, string>> result)
        {
            AsyncResult<Dictionary<long, Dictionary<SocialNetwork, string>>> socialIds = SocialService.GetSocialIds(vgnIds);
            yield return socialIds;
            if (socialIds.HasError)
            {
                result.SetError(socialIds.ErrorCode, socialIds.ErrorMessage);
                yield break;
            }

            // The players of each network, by their id on it.
            Dictionary<SocialNetwork, Dictionary<string, long>> players = new Dictionary<SocialNetwork, Dictionary<string, long>>();
            foreach (KeyValuePair<long, Dictionary<SocialNetwork, string>> player in socialIds.Data)
            {
                foreach (KeyValuePair<SocialNetwork, string> id in player.Value)
                {
                    // Anonymous ids and networks the service reports as disabled are skipped. A
                    // player with only such ids gets no picture entry.
                    if (id.Key != SocialNetwork.Anonymous && SocialService.IsNetworkEnabled(id.Key))
                    {
                        if (!players.ContainsKey(id.Key))
                        {
                            players[id.Key] = new Dictionary<string, long>();
                        }
                        // If two vgn ids share the same id on one network, the one enumerated
                        // later wins that slot.
                        players[id.Key][id.Value] = player.Key;
                    }
                }
            }

            Dictionary<long, string> urls = new Dictionary<long, string>();
            foreach (KeyValuePair<SocialNetwork, Dictionary<string, long>> network in players)
            {
                // One request per network, each awaited before the next starts, so the networks
                // are queried one after another.
                AsyncResult<Dictionary<string, string>> pictures = SocialService.GetPicturesUrls(network.Key, new List<string>(network.Value.Keys));
                yield return pictures;
                if (pictures.HasError)
                {
                    result.SetError(pictures.ErrorCode, pictures.ErrorMessage);
                    yield break;
                }
                foreach (KeyValuePair<string, string> picture in pictures.Data)
                {
                    // A player with pictures on several networks ends up with the URL from
                    // whichever network is enumerated last.
                    urls[network.Value[picture.Key]] = picture.Value;
                }
            }
            result.FillData(urls);
        }
    }
}
