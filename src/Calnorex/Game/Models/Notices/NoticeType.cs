/*
 * Notice kinds with explicit values 9 and 11; default(NoticeType) is 0, matching neither member.
 */
namespace Calnorex.Game.Models.Notices
{
    public enum NoticeType
    {
        TournamentReward = 9,
        ArenaDefense = 11,
    }
}
