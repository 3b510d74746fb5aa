#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// The kinds of stat the player has, by the name the settings and the server give them.
    /// </summary>
    public class StatUnit : IStatUnit
    {
        /// <summary>
        /// Must stay above the static instances: static fields initialise in text order.
        /// </summary>
        private static readonly Dictionary<string, StatUnit> register = new Dictionary<string, StatUnit>();

        public static readonly StatUnit Xp = new StatUnit("xp");
        public static readonly StatUnit HeroXp = new StatUnit("hero_xp");
        public static readonly StatUnit Coins = new StatUnit("coins");
        public static readonly StatUnit Credits = new StatUnit("credits");
        public static readonly StatUnit BattlePoints = new StatUnit("battle_points");
        public static readonly StatUnit WonBattles = new StatUnit("won_battles");
        public static readonly StatUnit LostBattles = new StatUnit("lost_battles");
        public static readonly StatUnit WonDefenses = new StatUnit("won_defenses");
        public static readonly StatUnit LostDefenses = new StatUnit("lost_defenses");

        private StatUnit(string name)
        {
            Name = name;
            register.Add(name, this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null for a name that is no unit.
        /// </summary>
        public static StatUnit GetByName(string name)
        {
            StatUnit unit;
            return name != null && register.TryGetValue(name, out unit) ? unit : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
