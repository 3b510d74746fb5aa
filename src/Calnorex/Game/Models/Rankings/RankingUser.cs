/*
 * Holds one entry in a ranking list, pairing a user's ids and nickname with a score and position,
 * all fixed at construction.
 */
namespace Calnorex.Game.Models.Rankings
{
    public class RankingUser
    {
        public RankingUser(long userId, long vgnId, string nickname, int score, int position)
        {
            UserId = userId;
            VgnId = vgnId;
            Nickname = nickname;
            Score = score;
            Position = position;
        }

        public long UserId { get; private set; }
        public long VgnId { get; private set; }
        public string Nickname { get; private set; }
        public int Score { get; private set; }
        public int Position { get; private set; }
    }
}
