/*
 * Loads tournament rankings through RankingFacade in coroutines and keeps the results. The current
 * ranking goes in CurrentRanking, and past rankings go in Rankings under a tournament and season
 * key. Profile picture URLs of top users are cached in PicturesUrl by VgnId. Each load clears
 * HasError first and sets it when the ranking request fails, so callers run the coroutine and then
 * check HasError. Nested steps run through CoroutineRunner.Execute and are yielded, so a load
 * finishes only after its pictures are fetched. With the game.fakeRankingData switch on, a
 * built-in ranking replaces the server call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.Models.Tournaments;
using UnityEngine;

namespace Calnorex.Game.Multiplayer
{
    public class RankingManager
    {
        public RankingManager()
        {
            this.Rankings = new Dictionary<string, Ranking>();
            this.PicturesUrl = new Dictionary<long, string>();
            this.CurrentRanking = null;
        }

        private ArenaFacade ArenaFacade { get; set; }

        private CoroutineRunner CoroutineRunner { get; set; }

        private RankingFacade RankingFacade { get; set; }

        private SocialFacade SocialFacade { get; set; }

        private SwitchService SwitchService { get; set; }

        public Ranking CurrentRanking { get; protected set; }

        /// <summary>
        /// Keyed by tournament id and season offset joined by an underscore, e.g. tournament 12,
        /// season 3 gives "12_3".
        /// </summary>
        public Dictionary<string, Ranking> Rankings { get; protected set; }

        /// <summary>
        /// One cache shared by every ranking. This class only adds or overwrites entries and never
        /// removes them.
        /// </summary>
        public Dictionary<long, string> PicturesUrl { get; protected set; }

        public bool HasError { get; protected set; }

        /// <summary>
        /// Holds the last current-ranking request and is reset to null when that request fails.
        /// </summary>
        private AsyncResult<Ranking> rankingResult;

        private int lastBattlePoints = -100;

        public IEnumerator LoadCurrentRankingData()
        {
            this.HasError = false;

            // The fake path sets CurrentRanking and skips both the server and the picture fetch.
            if (SwitchService.IsEnabled("game.fakeRankingData"))
            {
                CurrentRanking = FakeRanking();
                yield return null;
                yield break;
            }

            rankingResult = this.RankingFacade.GetCurrentRanking();
            // Polls once per frame until the request completes.
            while (!rankingResult.IsDone)
            {
                yield return null;
            }

            if (!rankingResult.HasError)
            {
                this.CurrentRanking = rankingResult.Data;
                // TopUsers must not be null. Pictures are requested only for ids not yet in
                // PicturesUrl.
                yield return this.CoroutineRunner.Execute(this.LoadSocialPictureURL(this.CurrentRanking.TopUsers));
            }
            else
            {
                rankingResult = null;
                this.HasError = true;
            }
        }

        private IEnumerator LoadSocialPictureURL(IList<RankingUser> users)
        {
            // Collects the ids missing from the cache. The long overload filters again, so calling
            // it directly gives the same result.
            IList<long> vgnIds = new List<long>();
            foreach (RankingUser user in users)
            {
                if (!this.PicturesUrl.ContainsKey(user.VgnId))
                {
                    vgnIds.Add(user.VgnId);
                }
            }

            yield return this.CoroutineRunner.Execute(this.LoadSocialPictureURL(vgnIds));
        }

        public IEnumerator LoadSocialPictureURL(IList<long> vgnIds)
        {
            IList<long> filterVgnIds = new List<long>();
            foreach (long vgnId in vgnIds) {
                if (!this.PicturesUrl.ContainsKey(vgnId)) {
                    filterVgnIds.Add(vgnId);
                }
            }

            AsyncResult<Dictionary<long, string>> result = this.SocialFacade.GetPicturesUrls(filterVgnIds);

            while (!result.IsDone)
            {
                yield return null;
            }

            // A failed picture request leaves the cache unchanged and does not set HasError, so a
            // ranking can finish loading with some pictures missing.
            if (!result.Success)
            {
            }
            else
            {
                foreach (long key in result.Data.Keys)
                {
                    // The indexer overwrites an existing URL for the same id, where Add would
                    // throw.
                    this.PicturesUrl[key] = result.Data[key];
                }
            }
        }

        public IEnumerator LoadRankingData(int tournamentId, int previousSeasons)
        {
            this.HasError = false;
            // Key uses a separator, so tournament 1 season 23 ("1_23") and tournament 12 season
            // 3 ("12_3") stay distinct.
            string tournamentIdSeason = string.Format("{0}_{1}", tournamentId, previousSeasons);

            if (SwitchService.IsEnabled("game.fakeRankingData"))
            {
                // The fake ranking overwrites any cached entry for this key on every call.
                Rankings[tournamentIdSeason] = FakeRanking();
                Debug.Log("Using cached ranking");
                yield return null;
                yield break;
            }

            // A cached ranking is not fetched again; only the pictures still missing are
            // requested.
            if (this.Rankings.ContainsKey(tournamentIdSeason))
            {
                yield return this.CoroutineRunner.Execute(this.LoadSocialPictureURL(this.Rankings[tournamentIdSeason].TopUsers));
            }
            else
            {
                // This local hides the rankingResult field, so per-season loads leave the
                // current-ranking request untouched.
                AsyncResult<Ranking> rankingResult = this.RankingFacade.GetRanking(tournamentId, previousSeasons);
                while (!rankingResult.IsDone)
                {
                    yield return null;
                }

                if (!rankingResult.HasError)
                {
                    this.Rankings[tournamentIdSeason] = rankingResult.Data;
                    yield return this.CoroutineRunner.Execute(this.LoadSocialPictureURL(rankingResult.Data.TopUsers));
                }
                else
                {
                    this.HasError = true;
                    Debug.LogError("Error: Get ranking");
                }
            }
        }

        public RangeDictionary<int, IEnumerable<ItemInfo>> GetTournamentRewards(int tournamentId)
        {
            // The tournament id is first mapped to its ranking id, which then keys the rewards
            // lookup.
            int rankingId = this.RankingFacade.GetRankingId(tournamentId);
            return this.RankingFacade.GetRewards(rankingId);
        }

        public double GetTournamentRemainingTime()
        {
            TournamentsInfo tournamentsInfo = this.RankingFacade.GetTournamentsInfo();
            // Seconds until the tournament ends. For example, an end 90 seconds after the current
            // time gives 90, and the value turns negative once End has passed.
            return (tournamentsInfo.End - DateTimeHelper.Current()).TotalSeconds;
        }

        private Ranking FakeRanking()
        {
            Debug.Log("Create fake ranking");
            IList<RankingUser> top = new List<RankingUser>();
            top.Add(new RankingUser(1L, 1L, "Son Goku", 111, 1));
            top.Add(new RankingUser(2L, 2L, "Bulma", 222, 2));
            top.Add(new RankingUser(3L, 3L, "Kame-Sennin", 333, 3));
            top.Add(new RankingUser(4L, 4L, "Yamcha", 444, 4));
            top.Add(new RankingUser(5L, 5L, "Kuririn", 555, 5));
            top.Add(new RankingUser(6L, 6L, "Tenshinhan", 666, 6));
            top.Add(new RankingUser(7L, 7L, "Piccolo", 777, 7));
            // The player's entry shares id, score and rank with the fourth top entry.
            RankingUser myUser = new RankingUser(4L, 4L, "Son Gohan", 444, 4);
            return new Ranking(1, top, myUser);
        }
    }
}
