namespace Calnorex.Commons.Models.Scores
{
    /// <summary>
    /// The player's best score on one high score table, keyed by the table's code.
    /// </summary>
    public class HighScore
    {
        public int Code { get; set; }
    }
}
