/*
 * Holds one unit's combat stats and offers lookups over them. The constructor stores every
 * argument as given. Defense categories are not stored here; they are read from the attached view
 * stats on each access. Clone builds a new instance from the current values, so the numbers are
 * copied but the resistances, the attack and skill lists, the view and the reward objects are
 * shared with the source. Add folds another stats object into this one in place.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitStatsDefinition
    {
        public UnitStatsDefinition(
            int level, int hp, int minDamageBonus, int maxDamageBonus, int criticalBonus,
            int lives, ResistancesDefinition resistances, List<AttackDefinition> attacks, 
            List<SkillDefinition> skills, UnitViewStatsDefinition unitViewStatsDefinition,
			ITradeValue heroKillReward)
        {
            Level = level;
            Hp = hp;
            MinDamageBonus = minDamageBonus;
            MaxDamageBonus = maxDamageBonus;
            CriticalBonus = criticalBonus;
            Lives = lives;
            Resistances = resistances;
            Attacks = attacks;
            Skills = skills;
            View = unitViewStatsDefinition;
            HeroKillReward = heroKillReward;
        }

        public int MinDamageBonus { get; private set; }
        public int MaxDamageBonus { get; private set; }
        public int CriticalBonus { get; private set; }
        public int Lives { get; private set; }
        public ResistancesDefinition Resistances { get; private set; }
        public List<string> DefenseCategories { get { return View.DefenseCategories; } }
        public List<AttackDefinition> Attacks { get; private set; }
        public List<SkillDefinition> Skills { get; private set; }
        public UnitViewStatsDefinition View { get; private set; }
		public ITradeValue HeroKillReward { get; set; }

        public int Level;
        public int Hp;

        /// <summary>
        /// Scans the attacks in list order and returns the first one whose name is exactly equal,
        /// or null when none matches.
        /// </summary>
        public AttackDefinition GetAttackDefinition(string name)
        {
            foreach (AttackDefinition attackDefinition in Attacks)
            {
                if(attackDefinition.Name == name)
                {
                    return attackDefinition;
                }
            }
            return null;
        }

        public UnitStatsDefinition Clone() {
            return new UnitStatsDefinition(Level, Hp, MinDamageBonus, MaxDamageBonus, CriticalBonus, Lives, Resistances, Attacks, Skills, View, HeroKillReward);
        }

	    /// <summary>
	    /// Level and Lives stay as they were; only hit points, both damage bonuses, the critical
	    /// bonus and resistances are summed, so adding stats with Hp 40 to stats with Hp 100 gives
	    /// 140.
	    /// </summary>
	    public void Add(UnitStatsDefinition newStats) {
		    Hp += newStats.Hp;
			MinDamageBonus += newStats.MinDamageBonus;
			MaxDamageBonus += newStats.MaxDamageBonus;
		    CriticalBonus += newStats.CriticalBonus;
		    Resistances += newStats.Resistances;

			// The two rewards are passed through Consolidate and the first result is kept, or null
			// when it yields nothing.
			HeroKillReward = new List<ITradeValue>{HeroKillReward, newStats.HeroKillReward}.Consolidate().FirstOrDefault();
	    }
    }
}
