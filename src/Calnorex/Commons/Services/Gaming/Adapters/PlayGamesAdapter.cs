/*
 * Connects the shared UnityGamingAdapter logic to Google Play Games. Init must run before the
 * adapter is used. It builds a default client configuration, initializes PlayGamesPlatform,
 * applies the debug-log setting and activates the platform, which makes UnityEngine.Social route
 * through Play Games. The base class's Social-based calls then reach Play Games. Whether the
 * adapter is enabled is decided by a runtime switch. The async methods hand back an AsyncResult
 * that the platform callbacks fill later. Player stats are copied into a GamingStats with null for
 * every field the platform did not supply, and achievement progress is reported as all or nothing.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Calnorex.Commons.Daos.Gaming;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming.Adapters
{
    public class PlayGamesAdapter : UnityGamingAdapter
    {
        // ---------------------------------------------------------------
        // Constants
        // ---------------------------------------------------------------

        private const string SWITCH_ENABLE = "gaming.adapters.playgames";

        // ---------------------------------------------------------------
        // Dependencies
        // ---------------------------------------------------------------

        protected ISwitchService SwitchService { get; set; }

        // ---------------------------------------------------------------
        // Configuration
        // ---------------------------------------------------------------

        protected bool DebugLogEnabled { get; set; }
        
        // ---------------------------------------------------------------
        // Initialization
        // ---------------------------------------------------------------

        public void Init() {
            // The builder is used with no options, so the client runs on the plugin's default
            // configuration.
            var builder = new PlayGamesClientConfiguration.Builder();
            var config = builder.Build();
            PlayGamesPlatform.InitializeInstance(config);
            // The debug flag is set after InitializeInstance and before Activate, and it comes
            // from the DebugLogEnabled configuration property.
            PlayGamesPlatform.DebugLogEnabled = DebugLogEnabled;
            PlayGamesPlatform.Activate();
        }

        // ---------------------------------------------------------------
        // UnityGamingAdapter
        // ---------------------------------------------------------------

        public override GamingNetwork Network
        {
            get { return GamingNetwork.PlayGames; }
        }

        public override bool IsEnabled() {
            // Enabling depends entirely on the switch named by SWITCH_ENABLE.
            return SwitchService.IsEnabled(SWITCH_ENABLE);
        }

        protected override AsyncResult<bool> Authenticate(bool silent)
        {
            var result = new AsyncResult<bool>();
            // The silent flag is passed through, and the result is filled whenever the platform's
            // callback reports success or failure.
            PlayGamesPlatform.Instance.Authenticate(success => result.FillData(success), silent);
            return result;
        }

        public override bool SupportsStats()
        {
            return true;
        }

        public override AsyncResult<GamingStats> GetStats() {
            var result = new AsyncResult<GamingStats>();
            System.Action<CommonStatusCodes, PlayerStats> cb = (CommonStatusCodes code, PlayerStats stats) => {
                // Cached stats count as a success just like fresh ones.
                if (code == CommonStatusCodes.Success || code == CommonStatusCodes.SuccessCached) {
                    result.FillData(MapStats(stats));
                } else {
                    // The error code is the status enum's name, and the message includes it too.
                    result.SetError(code.ToString(), "Get player stats failed with error: " + code);
                }
            };
            // The cast assumes Play Games is the active social platform, which Init sets up.
            // Otherwise it throws InvalidCastException.
            PlayGamesLocalUser user = (PlayGamesLocalUser)UnityEngine.Social.localUser;
            user.GetStats(cb);
            return result;
        }

        private GamingStats MapStats(PlayerStats playerStats) {
            int? numberOfPurchase = null;
            int? daysSinceLastPlayed = null;
            int? numberOfSessions = null;
            float? avgSessonLength = null;
            float? sessPercentile = null;
            float? spendPercentile = null;
            float? spendProbability = null;
            float? churnProbability = null;
            float? highSpenderProbability = null;
            float? totalSpendNext28Days = null;
            // Invalid stats still produce a GamingStats, with every field null, rather than an
            // error.
            if (playerStats.Valid) {
                // Each Has* check leaves a field null when the platform has no value, so callers
                // can tell a missing value from zero.
                if (playerStats.HasNumberOfPurchases()) {
                    numberOfPurchase = playerStats.NumberOfPurchases;
                }
                if (playerStats.HasDaysSinceLastPlayed()) {
                    daysSinceLastPlayed = playerStats.DaysSinceLastPlayed;
                }
                if (playerStats.HasNumberOfSessions()) {
                    numberOfSessions = playerStats.NumberOfSessions;
                }
                if (playerStats.HasAvgSessonLength()) {
                    avgSessonLength = playerStats.AvgSessonLength;
                }
                if (playerStats.HasSessPercentile()) {
                    sessPercentile = playerStats.SessPercentile;
                }
                if (playerStats.HasSpendPercentile()) {
                    spendPercentile = playerStats.SpendPercentile;
                }
                if (playerStats.HasSpendProbability()) {
                    spendProbability = playerStats.SpendProbability;
                }
                if (playerStats.HasChurnProbability()) {
                    churnProbability = playerStats.ChurnProbability;
                }
                if (playerStats.HasHighSpenderProbability()) {
                    highSpenderProbability = playerStats.HighSpenderProbability;
                }
                if (playerStats.HasTotalSpendNext28Days()) {
                    totalSpendNext28Days = playerStats.TotalSpendNext28Days;
                }
            }
            return new GamingStats(numberOfPurchase, daysSinceLastPlayed, numberOfSessions,
                avgSessonLength, sessPercentile, spendPercentile, spendProbability,
                churnProbability, highSpenderProbability, totalSpendNext28Days);
        }

        public override AsyncResult<bool> UpdateAchievement(string id, double progress) {
            // Any progress below 100 is sent as 0, so partial progress is never reported. For
            // example, 99.5 goes out as 0 and 100 goes out as 100. The base class compares this
            // mapped value with the cached progress.
            return base.UpdateAchievement(id, progress < 100 ? 0 : 100);
        }

        public override void ShowLeaderboard(string id) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }

        public override bool SupportsLogout() {
            return true;
        }

        public override void Logout() {
            // The platform signs out directly, and nothing is cached here.
            PlayGamesPlatform.Instance.SignOut();
        }

    }
}
