using Calnorex.Game.Models.Arena;

namespace Calnorex.Game.Models.Reports
{
    /// <summary>
    /// An arena player attacked the player's defense; it comes from the server's notice of it.
    /// </summary>
    public class DefenseReport : IReport
    {
        public DefenseReport(long noticeId, ArenaPlayer opponent)
        {
            NoticeId = noticeId;
            Opponent = opponent;
        }

        public long NoticeId { get; private set; }
        public ArenaPlayer Opponent { get; private set; }
    }
}
