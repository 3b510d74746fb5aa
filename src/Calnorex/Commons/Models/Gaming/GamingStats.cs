/*
 * A read-only snapshot of player statistics in which every value is nullable, so a value that is
 * absent is not mistaken for zero.
 */
namespace Calnorex.Commons.Models.Gaming
{
    /// <summary>
    /// The player's statistics as the gaming network reports them; a value the network does not
    /// report stays null.
    /// </summary>
    public class GamingStats
    {
        /// <summary>
        /// Ten nullable arguments taken by position, several of the same type. Two ints or two
        /// floats swapped by a caller still compile, so arguments must follow exactly this order.
        /// </summary>
        public GamingStats(int? numberOfPurchases, int? daysSinceLastPlayed, int? numberOfSessions,
            float? averageSessionLength, float? sessionsPercentile, float? spendPercentile, float? spendProbability,
            float? churnProbability, float? highSpenderProbability, float? totalSpendNext28Days)
        {
            NumberOfPurchases = numberOfPurchases;
            DaysSinceLastPlayed = daysSinceLastPlayed;
            NumberOfSessions = numberOfSessions;
            AverageSessionLength = averageSessionLength;
            SessionsPercentile = sessionsPercentile;
            SpendPercentile = spendPercentile;
            SpendProbability = spendProbability;
            ChurnProbability = churnProbability;
            HighSpenderProbability = highSpenderProbability;
            TotalSpendNext28Days = totalSpendNext28Days;
        }

        public int? NumberOfPurchases { get; private set; }

        public int? DaysSinceLastPlayed { get; private set; }

        public int? NumberOfSessions { get; private set; }

        public float? AverageSessionLength { get; private set; }

        /// <summary>
        /// Percentiles, probabilities and the spend forecast are stored as received; nothing here
        /// checks their range or units.
        /// </summary>
        public float? SessionsPercentile { get; private set; }

        public float? SpendPercentile { get; private set; }

        public float? SpendProbability { get; private set; }

        public float? ChurnProbability { get; private set; }

        public float? HighSpenderProbability { get; private set; }

        public float? TotalSpendNext28Days { get; private set; }
    }
}
