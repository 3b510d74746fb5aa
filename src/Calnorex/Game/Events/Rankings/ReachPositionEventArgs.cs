/*
 * Event named REACH_RANK that reports the position reached in a tournament, identified by its id.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Rankings
{
    public class ReachPositionEventArgs : BasicEventArgs
    {
        public override string Name { get { return "REACH_RANK"; } }

        public int TournamentId { get; private set; }
        public int Position { get; private set; }

        /// <summary>
        /// Another name for Position; it holds no separate value.
        /// </summary>
        public int RankNumber { get { return Position; } }

        public ReachPositionEventArgs(int tournamentId, int position)
            : base(1)
        {
            TournamentId = tournamentId;
            Position = position;
        }
    }
}
