/*
 * Wraps a key-value user info store that keeps each value under a string key. It converts typed
 * records, namely the nickname, the daily bonus grid and the tournaments info, to and from string
 * values. Each Get method reads the keys its matching Set method writes, so the two must agree on
 * key names and formats.
 */
using System;

using Calnorex.Commons.Utils;
using Calnorex.Game.Daos.Users;
using Calnorex.Game.Models.DailyBonuses;
using Calnorex.Game.Models.Tournaments;

namespace Calnorex.Game.Services.Users {
    public class UserInfoService : IUserInfoService {
        public UserInfoService() {}

        private IUserInfoDao UserInfoDao { get; set; }

        public string GetValue(string key) {
            return UserInfoDao.GetValue(key);
        }

        public void SetValue(string key, string value) {
            UserInfoDao.Save(key, value);
        }

        public string GetNickname() {
            return UserInfoDao.GetValue("nickname");
        }

        /// <summary>
        /// Null or empty nicknames are rejected before anything is saved.
        /// </summary>
        public void SetNickname(string nickname) {
            if (string.IsNullOrEmpty(nickname)) {
                throw new Exception("Empty nickname");
            }
            UserInfoDao.Save("nickname", nickname);
        }

        public DailyBonusGrid GetDailyBonusGrid() {
            DailyBonusGrid grid = new DailyBonusGrid();
            // The two grid ids have no fallback, so int.Parse throws if either key was never
            // saved. The iteration and the session count default to 0 when missing.
            grid.Id = int.Parse(UserInfoDao.GetValue("db_gid"));
            grid.NextId = int.Parse(UserInfoDao.GetValue("db_ngid"));
            grid.Flags = UserInfoDao.GetValue("db_flags");
            grid.Iteration = int.Parse(UserInfoDao.GetValue("db_git") ?? "0");
            grid.SessionCount = int.Parse(UserInfoDao.GetValue("dsc") ?? "0");
            return grid;
        }

        public void SetDailyBonusGrid(DailyBonusGrid grid) {
            UserInfoDao.Save("db_gid", grid.Id.ToString());
            UserInfoDao.Save("db_ngid", grid.NextId.ToString());
            UserInfoDao.Save("db_flags", grid.Flags);
            UserInfoDao.Save("db_git", grid.Iteration.ToString());
            UserInfoDao.Save("dsc", grid.SessionCount.ToString());
        }

        public TournamentsInfo GetTournamentsInfo() {
            // The current ids, end and season must be present or parsing throws. The previous ids
            // are optional and come back null when their key is missing.
            int tournamentsId = int.Parse(UserInfoDao.GetValue("tournamentId"));
            int rankingId = int.Parse(UserInfoDao.GetValue("rankingId"));
            string prevTournamentsValue = UserInfoDao.GetValue("prevTournamentId");
            int? prevTournamentsId = prevTournamentsValue != null ?
                (int?)int.Parse(prevTournamentsValue) : null;
            string prevRankingValue = UserInfoDao.GetValue("prevRankingId");
            int? prevRankingId = prevRankingValue != null ?
                (int?)int.Parse(prevRankingValue) : null;
            // The end time is stored as a numeric timestamp and converted through DateTimeHelper,
            // the same conversion SetTournamentsInfo uses in reverse.
            DateTime end = DateTimeHelper.GetDateTime(long.Parse(UserInfoDao.GetValue("tournamentsEnd")));
            int season = int.Parse(UserInfoDao.GetValue("tournamentsSeason"));

            return new TournamentsInfo(tournamentsId, rankingId, prevTournamentsId, prevRankingId, end, season);
        }

        public void SetTournamentsInfo(TournamentsInfo info) {
            UserInfoDao.Save("tournamentId", info.TournamentId.ToString());
            UserInfoDao.Save("rankingId", info.RankingId.ToString());
            // Absent previous ids are passed to the store as null rather than as a number.
            UserInfoDao.Save("prevTournamentId",
                info.PreviousTournamentId.HasValue ? info.PreviousTournamentId.ToString() : null);
            UserInfoDao.Save("prevRankingId",
                info.PreviousRankingId.HasValue ? info.PreviousRankingId.ToString() : null);
            UserInfoDao.Save("tournamentsEnd", DateTimeHelper.GetTimestamp(info.End).ToString());
            UserInfoDao.Save("tournamentsSeason", info.Season.ToString());
        }
    }
}
