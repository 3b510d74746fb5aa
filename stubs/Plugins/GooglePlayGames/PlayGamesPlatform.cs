// Stands in for the Play Games plugin's PlayGamesPlatform: a social platform on which nobody is signed in.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private sealed class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public void ReportProgress(Action<bool> callback)
			{
				Instance.ReportProgress(id, percentCompleted, callback);
			}
		}

		private static PlayGamesPlatform instance;

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
		}

		/// <summary>
		/// Logs each call to the debug log.
		/// </summary>
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build())); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		/// <summary>
		/// Makes Play Games the platform behind Social.Active and Social.localUser.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>
		/// Sign-in fails: there is no Play Games account here.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			user.Authenticate(callback);
		}

		public void SignOut()
		{
			Log("SignOut: nobody is signed in");
		}

		public IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Log("ReportProgress " + achievementID + ": not signed in");
			if (callback != null)
			{
				callback(false);
			}
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Log("ReportScore " + board + ": not signed in");
			if (callback != null)
			{
				callback(false);
			}
		}

		public void ShowAchievementsUI()
		{
			Log("ShowAchievementsUI: not signed in");
		}

		public void ShowLeaderboardUI()
		{
			ShowLeaderboardUI(null);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Log("ShowLeaderboardUI " + leaderboardId + ": not signed in");
		}

		internal static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games] " + message);
			}
		}
	}
}
