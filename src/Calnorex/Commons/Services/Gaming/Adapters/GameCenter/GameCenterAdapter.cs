/*
 * Game Center adapter: enabled through a named switch, identifies as GameCenter, and opens a
 * specific leaderboard with all-time scope when an id is given.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Calnorex.Commons.Models.Gaming;

namespace Calnorex.Commons.Services.Gaming.Adapters.GameCenter
{
  public class GameCenterAdapter : BaseGamingAdapter
  {
    private const string SWITCH = "gaming.adapters.gamecenter";

    #region implemented abstract members of BaseGamingAdapter

    public override bool IsEnabled
    {
      // SwitchService must already be assigned before this property is read.
      get { return SwitchService.IsEnabled(SWITCH); }
    }

    public override GamingNetwork GamingNetwork
    {
      get { return GamingNetwork.GameCenter; }
    }

    public override void Init()
    {
      base.Init();
      Debug.Log("GameCenter Init");
    }

    public override void ShowLeaderboard(string leaderboardId)
    {
      if (leaderboardId == null)
      {
        base.ShowLeaderboard(leaderboardId);
      }
      else
      {
        // Uses the Game Center platform directly, because the base Social call cannot target one
        // leaderboard.
        GameCenterPlatform.ShowLeaderboardUI(leaderboardId, TimeScope.AllTime);
      }
    }

    #endregion
  }
}
