using System.Collections.Generic;
using Calnorex.Game.Models.Armies;

namespace Calnorex.Game.Models.Arena
{
    /// <summary>
    /// An arena opponent: who the player is, the battle points at stake and the army that defends
    /// for him, with the slots of the fortune wheel won by beating him.
    /// </summary>
    public class ArenaPlayer
    {
        /// <summary>Gets the id of the opponent's user.</summary>
        public long UserId { get; private set; }

        /// <summary>Gets the id of the opponent in the game network.</summary>
        public long VgnId { get; private set; }

        public string Nickname { get; private set; }

        /// <summary>Gets the opponent's battle points.</summary>
        public int BattlePoints { get; private set; }

        /// <summary>Gets the battle points the user wins by beating the opponent.</summary>
        public int WinPoints { get; private set; }

        /// <summary>Gets the battle points the user loses against the opponent.</summary>
        public int LossPoints { get; private set; }

        /// <summary>Gets the army that defends for the opponent.</summary>
        public EnemyArmy Army { get; private set; }

        /// <summary>Gets the ids of the rewards on the fortune wheel, or null.</summary>
        public IList<int> WheelSlotsIds { get; private set; }

        /// <summary>Gets the id of the reward the wheel stops at.</summary>
        public int WinnerSlotId { get; private set; }

        public ArenaPlayer(long userId, long vgnId, string nickname, int battlePoints, int winPoints, int lossPoints, EnemyArmy army, IList<int> wheelSlotsIds, int winnerSlotId)
        {
            UserId = userId;
            VgnId = vgnId;
            Nickname = nickname;
            BattlePoints = battlePoints;
            WinPoints = winPoints;
            LossPoints = lossPoints;
            Army = army;
            WheelSlotsIds = wheelSlotsIds;
            WinnerSlotId = winnerSlotId;
        }

        /// <summary>
        /// Copy this opponent, with a copy of his army and wheel.
        /// </summary>
        public ArenaPlayer Clone()
        {
            return new ArenaPlayer(UserId, VgnId, Nickname, BattlePoints, WinPoints, LossPoints, Army == null ? null : Army.Clone(),
                WheelSlotsIds == null ? null : new List<int>(WheelSlotsIds), WinnerSlotId);
        }
    }
}
