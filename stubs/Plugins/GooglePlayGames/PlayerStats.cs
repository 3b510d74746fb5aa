// Stands in for the Play Games plugin's PlayerStats: the player's statistics; each may be missing.
namespace GooglePlayGames
{
	public class PlayerStats
	{
		private int? numberOfPurchases;
		private int? daysSinceLastPlayed;
		private int? numberOfSessions;
		private float? avgSessonLength;
		private float? sessPercentile;
		private float? spendPercentile;
		private float? spendProbability;
		private float? churnProbability;
		private float? highSpenderProbability;
		private float? totalSpendNext28Days;

		/// <summary>
		/// Whether the service answered with statistics at all.
		/// </summary>
		public bool Valid { get; private set; }

		public int NumberOfPurchases { get { return numberOfPurchases ?? 0; } }
		public int DaysSinceLastPlayed { get { return daysSinceLastPlayed ?? 0; } }
		public int NumberOfSessions { get { return numberOfSessions ?? 0; } }
		public float AvgSessonLength { get { return avgSessonLength ?? 0f; } }
		public float SessPercentile { get { return sessPercentile ?? 0f; } }
		public float SpendPercentile { get { return spendPercentile ?? 0f; } }
		public float SpendProbability { get { return spendProbability ?? 0f; } }
		public float ChurnProbability { get { return churnProbability ?? 0f; } }
		public float HighSpenderProbability { get { return highSpenderProbability ?? 0f; } }
		public float TotalSpendNext28Days { get { return totalSpendNext28Days ?? 0f; } }

		public bool HasNumberOfPurchases() { return numberOfPurchases.HasValue; }
		public bool HasDaysSinceLastPlayed() { return daysSinceLastPlayed.HasValue; }
		public bool HasNumberOfSessions() { return numberOfSessions.HasValue; }
		public bool HasAvgSessonLength() { return avgSessonLength.HasValue; }
		public bool HasSessPercentile() { return sessPercentile.HasValue; }
		public bool HasSpendPercentile() { return spendPercentile.HasValue; }
		public bool HasSpendProbability() { return spendProbability.HasValue; }
		public bool HasChurnProbability() { return churnProbability.HasValue; }
		public bool HasHighSpenderProbability() { return highSpenderProbability.HasValue; }
		public bool HasTotalSpendNext28Days() { return totalSpendNext28Days.HasValue; }
	}
}
