/*
 * Fakes rewarded video ads with timed coroutines. Fetch and Show each store a pending AsyncResult
 * under the tag and start a coroutine that waits a fixed delay and then reports state strings to
 * OnStatusListener, which fills and removes the matching pending result. A fetch marks the tag
 * available after two seconds. A show reports "show" and then, five seconds later, "hide", which
 * completes it with true and clears availability. CoroutineRunner is dereferenced by Fetch and
 * Show, so it has to be assigned before either is called.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Threading;
using UnityEngine;
using Calnorex.Commons.Services.Switches;

namespace Calnorex.Commons.Services.Ads.Adapters
{
    public class EditorRewardingAdsAdapter : BaseRewardingAdsAdapter
    {
        private const string STATE_SHOW_STARTED = "show";
        private const string STATE_SHOW_FINISHED = "hide";
        private const string STATE_SHOW_FAILED = "failed";
        private const string STATE_CLICK = "click";
        private const string STATE_FETCH_FINISHED = "available";
        private const string STATE_FETCH_FAILED = "fetch_failed";
        private const string STATE_AUDIO_STARTED = "audio_starting";
        private const string STATE_AUDIO_FINISHED = "audio_finished";
        private const string SWITCH = "rewardingAds.adapters.editor";

        /// <summary>
        /// Holds the pending fetch for each tag, from Fetch until a terminal fetch state fills it.
        /// While an entry exists, another Fetch for that tag is refused.
        /// </summary>
        private Dictionary<string, AsyncResult<bool>> fetchResults = new Dictionary<string, AsyncResult<bool>>();
        /// <summary>
        /// Holds the pending show for each tag, kept the same way as fetchResults. While an entry
        /// exists, IsAvailable reports false for that tag.
        /// </summary>
        private Dictionary<string, AsyncResult<bool>> showResults = new Dictionary<string, AsyncResult<bool>>();
        /// <summary>
        /// Records whether a fetched ad is ready for each tag. A tag that has never been fetched
        /// counts as not available.
        /// </summary>
        private Dictionary<string, bool> isAvailable = new Dictionary<string, bool>();

        private CoroutineRunner CoroutineRunner { get; set; }

        public override void Init()
        {
            log.Debug("EditorRewardingAds adapter init.");
        }

        public override AsyncResult<bool> Show(string tag)
        {
            // The result is registered before the coroutine starts, so OnStatusListener can find
            // it by tag when a state arrives.
            if (!showResults.ContainsKey(tag))
            {
                AsyncResult<bool> result = new AsyncResult<bool>();
                showResults.Add(tag, result);
                EditorShow(tag);
                return result;
            }
            log.WarnFormat("EditorRewardingAds already showing with tag '{0}'.", tag);
            // The caller gets an already-completed false result, and the show still pending for
            // this tag is left untouched.
            return new AsyncResult<bool>(false);
        }

        public override AsyncResult<bool> Fetch(string tag)
        {
            if (!fetchResults.ContainsKey(tag))
            {
                AsyncResult<bool> result = new AsyncResult<bool>();
                fetchResults.Add(tag, result);
                EditorFetch(tag);
                return result;
            }
            log.WarnFormat("EditorRewardingAds already fetching with tag '{0}'.", tag);
            return new AsyncResult<bool>(false);
        }

        void EditorFetch(string tag)
        {
            CoroutineRunner.StartCoroutine(Fetching(tag));
        }

        void EditorShow(string tag)
        {
            CoroutineRunner.StartCoroutine(Showing(tag));
        }

        bool EditorIsAvailable(string tag)
        {
            return isAvailable.ContainsKey(tag) && isAvailable[tag];
        }


        IEnumerator Fetching(string tag)
        {
            yield return new WaitForSeconds(2);
            OnStatusListener(STATE_FETCH_FINISHED, tag);
            isAvailable[tag] = true;
        }

        IEnumerator Showing(string tag)
        {
            log.InfoFormat("Editor showing video with TAG={0}", tag);
            OnStatusListener(STATE_SHOW_STARTED, tag);
            // The "show" state sent just above matches no case in OnShowStatusListener, so the
            // result stays pending through this five-second wait.
            yield return new WaitForSeconds(5);            
            log.InfoFormat("Editor finished showing video with TAG={0}", tag);
            OnStatusListener(STATE_SHOW_FINISHED, tag);
            // Once a show ends, the tag has to be fetched again before IsAvailable can return
            // true.
            isAvailable[tag] = false;
        }

        /// <summary>
        /// Gets a value indicating whether this adapter is enabled.
        /// </summary>
        /// <value><c>true</c> if is enabled; otherwise, <c>false</c>.</value>
        public override bool IsEnabled
        {
            get
            {
                // The switch is read on every access, so the result follows the switch's current
                // state.
                return SwitchService.IsEnabled(SWITCH);
            }
        }

        public override bool IsAvailable(string tag)
        {
            // Example for tag "x": after a fetch, isAvailable["x"] is true, so this returns true;
            // during the five-second show, showResults holds "x" and this returns false; after
            // "hide", availability is cleared and it stays false.
            return !showResults.ContainsKey(tag) && EditorIsAvailable(tag);
        }

        /// <summary>
        /// Sends one state to both pending entries for the tag. An entry is removed only when its
        /// listener returns true for a terminal state, which lets a later Fetch or Show with the
        /// same tag be accepted again.
        /// </summary>
        void OnStatusListener(string state, string tag)
        {
            log.DebugFormat("EditorRewardingAds video state '{0}' with tag '{1}'.", state, tag);
            if (showResults.ContainsKey(tag) && OnShowStatusListener(showResults[tag], state))
            {
                showResults.Remove(tag);
            }
            if (fetchResults.ContainsKey(tag) && OnFetchStatusListener(fetchResults[tag], state))
            {
                fetchResults.Remove(tag);
            }
        }

        /// <summary>
        /// Maps "failed" to false and "hide" to true. Any other state, such as "show" or "click",
        /// returns false and leaves the result unfilled.
        /// </summary>
        bool OnShowStatusListener(AsyncResult<bool> result, string state)
        {
            switch (state)
            {
                case STATE_SHOW_FAILED:
                    {
                        result.FillData(false);
                        return true;
                    }
                case STATE_SHOW_FINISHED:
                    {
                        result.FillData(true);
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Maps "fetch_failed" to false and "available" to true. Any other state returns false and
        /// keeps the fetch pending.
        /// </summary>
        bool OnFetchStatusListener(AsyncResult<bool> result, string state)
        {
            switch (state)
            {
                case STATE_FETCH_FAILED:
                    {
                        result.FillData(false);
                        return true;
                    }
                case STATE_FETCH_FINISHED:
                    {
                        result.FillData(true);
                        return true;
                    }
            }
            return false;
        }

    }
}
