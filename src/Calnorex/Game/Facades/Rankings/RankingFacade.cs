/*
 * Exposes tournament rankings and their rewards to the game. It picks a tournament's ranking for
 * the current season from settings, builds reward tables from ranking definitions, fetches ranking
 * data from the backend asynchronously, and collects ranking rewards stored in notices. Both fetch
 * methods create an AsyncResult, pass a callback to CommandService.GetRanking and return at once;
 * the shared GetRankingCallback later fills or fails that result. Reward collection first checks
 * through GameCommandFacade that the rewarded stock fits, and only then reads the notice with
 * reward claiming.
 */
using System.Collections.Generic;

using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Services.Notices;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.Models.Tournaments;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Users;
using Calnorex.Game.Settings.Tournaments;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Results;
using Calnorex.Game.Facades.Results;

namespace Calnorex.Game.Facades.Rankings
{
    public class RankingFacade : BaseFacade
    {
        [Inject]
        private IGameCommandService CommandService { get; set; }

        [Inject]
        private IUserInfoService UserInfoService { get; set; }

        [Inject]
        private ITradeService TradeService { get; set; }

        [Inject]
        private INoticeService NoticeService { get; set; }

        [Inject]
        private GameItemFacade ItemFacade { get; set; }

        [Inject]
        private GameCommandFacade CommandFacade { get; set; }

        public TournamentsInfo GetTournamentsInfo()
        {
            return this.UserInfoService.GetTournamentsInfo();
        }

        /// <summary>
        /// Returns the ranking id a tournament uses in the user's current season. It returns 0 and
        /// logs an error when the tournament has no definition.
        /// </summary>
        public int GetRankingId(int tournamentId)
        {
            var tournamentSettings = SettingsModel.Instance.GetSettings<TournamentSettings>();
            if (tournamentSettings.ExistsDefinition(tournamentId))
            {
                var definition = tournamentSettings.GetDefinition(tournamentId);
                var idsList = definition.RankingsIds;
                var tournamentsInfo = this.UserInfoService.GetTournamentsInfo();
                // Seasons cycle through the definition's ranking ids. With ids [10, 20, 30] and
                // season 7, 7 % 3 = 1 selects 20.
                return idsList[tournamentsInfo.Season % idsList.Count];
            }
            else
            {
                this.log.ErrorFormat("No tournament with id {0}", tournamentId);
                return 0;
            }
        }

        /// <summary>
        /// Rebuilds the ranking's whole reward table on every call, then looks up the entry for the
        /// given position.
        /// </summary>
        public IEnumerable<ItemInfo> GetRewards(int rankingId, int position)
        {
            var rewards = this.GetRewards(rankingId);
            return rewards.Get(position);
        }

        /// <summary>
        /// Maps each reward key of the ranking definition to the item infos of that reward. An
        /// unknown ranking id logs an error and yields an empty table rather than null.
        /// </summary>
        public RangeDictionary<int, IEnumerable<ItemInfo>> GetRewards(int rankingId)
        {
            var rewards = new RangeDictionary<int, IEnumerable<ItemInfo>>();
            var rankingSettings = SettingsModel.Instance.GetSettings<RankingSettings>();
            if (rankingSettings.ExistsDefinition(rankingId))
            {
                var definition = rankingSettings.GetDefinition(rankingId);
                foreach (var reward in definition.GetRewards())
                {
                    var rewardItemInfo = this.ItemFacade.GetRewardsItemInfos(reward.Value);
                    rewards.Add(reward.Key, rewardItemInfo);
                }
            }
            else
            {
                this.log.ErrorFormat("No ranking with id {0}", rankingId);
            }
            return rewards;
        }        

        public AsyncResult<Ranking> GetCurrentRanking()
        {
            var asyncResult = new AsyncResult<Ranking>();

            // Unlike GetRanking, this sends no tournament id (null) and zero previous seasons.
            this.CommandService.GetRanking(null, 0, delegate(OperationResult operationResult)
            {
                this.GetRankingCallback(operationResult, asyncResult);
            });

            return asyncResult;
        }

        public AsyncResult<Ranking> GetRanking(int tournamentId, int previousSeasons)
        {
            var asyncResult = new AsyncResult<Ranking>();

            this.CommandService.GetRanking(tournamentId, previousSeasons, delegate(OperationResult operationResult)
            {
                this.GetRankingCallback(operationResult, asyncResult);
            });

            return asyncResult;
        }

        /// <summary>
        /// Completes the pending result. A successful operation whose "ranking" entry is missing
        /// still fails with code "data"; a failed operation passes its own error code and message
        /// through.
        /// </summary>
        private void GetRankingCallback(OperationResult operationResult, AsyncResult<Ranking> asyncResult)
        {
            if (operationResult.Success)
            {
                var ranking = operationResult.Get<Ranking>("ranking");
                if (ranking != null)
                {
                    asyncResult.FillData(ranking);
                }
                else
                {
                    asyncResult.SetError("data", "Ranking data is not available");
                }
            }
            else
            {
                asyncResult.SetError(operationResult.ErrorCode, operationResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Reads the ranking id and position stored in the notice under "rid_k" and "r_k", then
        /// converts that position's reward into stock trade values. The notice is read with
        /// claimRewards true only when all of that stock fits, and ReadNotice's result is returned.
        /// </summary>
        public OperationResult TryCollect(long noticeId)
        {
            var notice = this.NoticeService.GetNotice(noticeId);
            if(notice != null)
            {
                var rankingId = notice.Get<int>("rid_k");
                var position = notice.Get<int>("r_k");
                var rankingSettings = SettingsModel.Instance.GetSettings<RankingSettings>();
                var rankingDefinition = rankingSettings.GetDefinition(rankingId);
                var tradeValues = this.TradeService.GetRewardValues(rankingDefinition.GetReward(position), new BasicOperationContext());
                var stockTradeValues = this.TradeService.GetTradeValues<StockTradeValue>(tradeValues);
                var result = this.CommandFacade.CanAddToStock(stockTradeValues);
                if(result.Success)
                {
                    return this.CommandService.ReadNotice(noticeId, true);
                }

                // Full storage is reported to the player through NotifyFullStorage before failing.
                // Any other refusal fails with a message naming the ranking and position.
                if(result is InsufficientStorageResult)
                {
                    this.CommandFacade.NotifyFullStorage(((InsufficientStorageResult)result).Storage);
                    return new OperationResult("fail", "Insufficient storage");
                }
                return new OperationResult("fail",
                    string.Format("Ranking {0} reward for position {1} cannot be collected", rankingId, position));
            }

            // Reached when NoticeService has no notice with this id.
            return new OperationResult("fail", string.Format("No notice with id {0}", noticeId));
        }
    }
}
