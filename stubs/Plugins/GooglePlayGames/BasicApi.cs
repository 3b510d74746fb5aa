// Stands in for the Play Games plugin's GooglePlayGames.BasicApi: the client configuration and the status codes.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		SuccessCached,
		Success,
		SignInRequired
	}

	/// <summary>
	/// How the client is set up; the defaults are all the game asks for.
	/// </summary>
	public class PlayGamesClientConfiguration
	{
		private PlayGamesClientConfiguration()
		{
		}

		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
