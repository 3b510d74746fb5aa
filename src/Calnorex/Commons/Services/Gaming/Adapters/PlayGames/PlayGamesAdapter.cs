/*
 * Google Play Games adapter: Init configures Play Games and makes it Social.Active, which every
 * base-class call uses. Init must therefore run before login or achievement calls. Achievements
 * are only ever reported as full unlocks.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming.Adapters.PlayGames
{
  public class PlayGamesAdapter : BaseGamingAdapter
  {
    private const string SWITCH = "gaming.adapters.playgames";

    #region implemented abstract members of BaseGamingAdapter

    public override bool IsEnabled
    {
      get { return SwitchService.IsEnabled(SWITCH); }
    }

    public override GamingNetwork GamingNetwork
    {
      get { return GamingNetwork.PlayGames; }
    }

    /// <summary>
    /// play games requires the full unlock
    /// </summary>
    public override AsyncResult<bool> UpdateAchievement(string id, double progress)
    {
      // Any partial progress collapses to 0. For example, 99.5 becomes 0, the base comparison
      // finds no increase, and the result fills true with nothing reported. Progress of 100 is
      // reported as an unlock.
      if (progress < 100)
      {
        progress = 0;
      }

      return base.UpdateAchievement(id, progress);
    }

    public override void ShowLeaderboard(string leaderboardId)
    {
      if (leaderboardId == null)
      {
        base.ShowLeaderboard(leaderboardId);
      }
      else
      {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
      }
    }

    public override void Init()
    {
      base.Init();
      Debug.Log("PlayGamesAdapter::Init");
      // Builds a default configuration with no extra options.
      PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
      PlayGamesClientConfiguration config = builder.Build();
      // The instance must be initialized before Activate. Activate installs it as Social.Active.
      PlayGamesPlatform.InitializeInstance(config);
      // recommended for debugging:
      PlayGamesPlatform.DebugLogEnabled = true;
      // Activate the Google Play Games platform
      PlayGamesPlatform.Activate();
    }

    #endregion

  }
}
