// Stands in for the Play Games plugin's PlayerStats: the player's statistics, of which a player who is not signed in has none.
namespace GooglePlayGames
{
	public class PlayerStats
	{
		/// <summary>
		/// Whether the service answered with statistics at all.
		/// </summary>
		public bool Valid { get { return false; } }

		public int NumberOfPurchases { get { return 0; } }
		public int DaysSinceLastPlayed { get { return 0; } }
		public int NumberOfSessions { get { return 0; } }
		public float AvgSessonLength { get { return 0f; } }
		public float SessPercentile { get { return 0f; } }
		public float SpendPercentile { get { return 0f; } }
		public float SpendProbability { get { return 0f; } }
		public float ChurnProbability { get { return 0f; } }
		public float HighSpenderProbability { get { return 0f; } }
		public float TotalSpendNext28Days { get { return 0f; } }

		public bool HasNumberOfPurchases() { return false; }
		public bool HasDaysSinceLastPlayed() { return false; }
		public bool HasNumberOfSessions() { return false; }
		public bool HasAvgSessonLength() { return false; }
		public bool HasSessPercentile() { return false; }
		public bool HasSpendPercentile() { return false; }
		public bool HasSpendProbability() { return false; }
		public bool HasChurnProbability() { return false; }
		public bool HasHighSpenderProbability() { return false; }
		public bool HasTotalSpendNext28Days() { return false; }
	}
}
