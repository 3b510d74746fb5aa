using System;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Models.Arena
{
    /// <summary>
    /// Summary of an user's combat.
    /// </summary>
    public class CombatSummary
    {
        /// <summary>Gets the id of the opponent</summary>
        public long VgnId { get; private set; }

        /// <summary>Gets the result of the combat</summary>
        public CombatResult Result { get; private set; }

        /// <summary>Gets total victory points</summary>
        public int BattlePoints { get; private set; }

        /// <summary>Gets combat occuration time</summary>
        public DateTime Time { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="CombatSummary"/> class.</summary>
        /// <param name="vgnId">The opponent id.</param>
        /// <param name="result">The combat result.</param>
        /// <param name="battlePoints">The victory points.</param>
        /// <param name="time">Time of combat.</param>
        public CombatSummary(long vgnId, CombatResult result, int battlePoints, DateTime time)
        {
            // Stored as given; nothing here checks that the points agree with Result.
            VgnId = vgnId;
            Result = result;
            BattlePoints = battlePoints;
            // Time is kept with whatever DateTimeKind the caller passed.
            Time = time;
        }
    }
}
