namespace Calnorex.Game.Models.Units.Definitions
{
    /// <summary>
    /// How a unit type fares against one opponent type: a flat damage bonus, a ratio bonus and the
    /// distance it keeps from that opponent.
    /// </summary>
    public class OpponentModifier
    {
        public string Opponent { get; private set; }
        public int Damage { get; private set; }
        public int DamageRatio { get; private set; }
        public float Distance { get; private set; }

        public OpponentModifier(string opponent, int damage, int damageRatio, float distance)
        {
            Opponent = opponent;
            Damage = damage;
            DamageRatio = damageRatio;
            Distance = distance;
        }

        /// <summary>
        /// No bonus and no distance against the opponent.
        /// </summary>
        public static OpponentModifier EmptyMod(string opponent)
        {
            return new OpponentModifier(opponent, 0, 0, 0);
        }
    }
}
