namespace Calnorex.Game.Models.Reports
{
    /// <summary>
    /// An arena tournament ended with a reward for the player; it comes from the server's notice
    /// of it.
    /// </summary>
    public class TournamentReport : IReport
    {
        public TournamentReport(long noticeId)
        {
            NoticeId = noticeId;
        }

        public long NoticeId { get; private set; }
    }
}
