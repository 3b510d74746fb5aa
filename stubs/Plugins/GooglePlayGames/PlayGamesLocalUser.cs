// Stands in for the Play Games plugin's PlayGamesLocalUser: the player, never signed in.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Log("Authenticate: no account, not signed in");
			if (callback != null)
			{
				callback(false);
			}
		}

		/// <summary>
		/// Answers that sign-in is required, with stats that hold nothing.
		/// </summary>
		public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
		{
			callback(CommonStatusCodes.SignInRequired, new PlayerStats());
		}
	}
}
