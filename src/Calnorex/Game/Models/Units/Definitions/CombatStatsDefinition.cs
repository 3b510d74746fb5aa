/*
 * Holds one unit's combat stats (hit points, damage and critical bonuses, evasion, resistances,
 * damage modifiers, attacks and skills, rewards and a view definition) and derives per-attack
 * damage and critical values from them. Attack figures combine the flat bonuses with entries from
 * AttacksByName, an index built once in the constructor. Add folds another stats object into this
 * one, Clone copies it, and GetBonusesLocalization turns the derived values into display strings.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Game.Models.Combat.Definitions;
using UnityEngine;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class CombatStatsDefinition
    {

        public CombatStatsDefinition(
            int level,
            int hp,
            int minDamageBonus,
            int maxDamageBonus,
            int criticalBonus,
            float evasion,
            int lives,
            ResistancesDefinition resistances,
            Dictionary<DamageType, DamageModifier> damageModifiers,
            List<AttackDefinition> attacks,
            List<SkillDefinition> skills,
            CombatStatsViewDefinition unitViewStatsDefinition,
            RewardBonusDefinition rewardBonus,
            ITradeValue heroKillReward,
            ITradeValue survivalReward)
        {
            this.Level = level;
            this.Hp = hp;
            this.MinDamageBonus = minDamageBonus;
            this.MaxDamageBonus = maxDamageBonus;
            this.CriticalBonus = criticalBonus;
            this.Evasion = evasion;
            this.Lives = lives;
            this.Resistances = resistances;
            this.DamageModifiers = damageModifiers;
            this.Attacks = attacks;
            this.Skills = skills;
            this.View = unitViewStatsDefinition;
            this.RewardBonus = rewardBonus;
            this.HeroKillReward = heroKillReward;
            this.SurvivalReward = survivalReward;
            // Built from Attacks, which must be non-null; a later attack with the same Name
            // replaces an earlier one in the index. The index is not rebuilt afterwards, even by
            // Add.
            this.AttacksByName = new Dictionary<string, AttackDefinition>();
            foreach (var attack in this.Attacks)
            {
                this.AttacksByName[attack.Name] = attack;
            }
        }

        /// <summary>
        /// Level and Hp are public fields that any caller can write, unlike the other stats.
        /// </summary>
        public int Level;
        public int Hp;
        public int MinDamageBonus { get; private set; }
        public int MaxDamageBonus { get; private set; }
        public int CriticalBonus { get; private set; }
        public float Evasion { get; private set; }
        public int Lives { get; private set; }
        public ResistancesDefinition Resistances { get; private set; }
        public Dictionary<DamageType, DamageModifier> DamageModifiers { get; private set; }
        public List<AttackDefinition> Attacks { get; private set; }
        public List<SkillDefinition> Skills { get; private set; }
        public CombatStatsViewDefinition View { get; private set; }
        public RewardBonusDefinition RewardBonus { get; private set; }
        public ITradeValue HeroKillReward { get; private set; }
        public ITradeValue SurvivalReward { get; private set; }

        public Dictionary<string, AttackDefinition> AttacksByName { get; private set; }

        public AttackDefinition GetAttackDefinition(string attackName)
        {
            // Returns null for an unknown name; a null name makes ContainsKey throw
            // ArgumentNullException.
            if (this.AttacksByName.ContainsKey(attackName))
            {
                return this.AttacksByName[attackName];
            }
            return null;
        }

        public CombatStatsDefinition Clone()
        {
            // The clone gets new scalar values and a new AttacksByName index, but it shares the
            // same Attacks and Skills lists and DamageModifiers dictionary as the source, so
            // adding an attack to one list shows in both.
            return new CombatStatsDefinition(
                this.Level,
                this.Hp,
                this.MinDamageBonus,
                this.MaxDamageBonus,
                this.CriticalBonus,
                this.Evasion,
                this.Lives,
                this.Resistances,
                this.DamageModifiers,
                this.Attacks,
                this.Skills,
                this.View,
                this.RewardBonus,
                this.HeroKillReward,
                this.SurvivalReward);
        }

        public static CombatStatsDefinition Empty()
        {
            // Zeroed stats with empty collections, empty resistances and reward bonus, no view and
            // no rewards, so adding other stats to it gives exactly their sums.
            return new CombatStatsDefinition(0, 0, 0, 0, 0, 0f, 0, ResistancesDefinition.Empty(), new Dictionary<DamageType, DamageModifier>(), new List<AttackDefinition>(), new List<SkillDefinition>(), null, RewardBonusDefinition.Empty(), null, null);
        }

        public void Add(CombatStatsDefinition newStats)
        {
            // Adds hit points, bonuses, evasion and resistances; Level, Lives, attacks, skills,
            // the view and the reward bonus stay as they are.
            this.Hp += newStats.Hp;
            this.MinDamageBonus += newStats.MinDamageBonus;
            this.MaxDamageBonus += newStats.MaxDamageBonus;
            this.CriticalBonus += newStats.CriticalBonus;
            this.Evasion += newStats.Evasion;
            this.Resistances += newStats.Resistances;
            this.DamageModifiers = DamageModifier.SumModifiers(this.DamageModifiers, newStats.DamageModifiers);

            // Rewards are overridden only by non-null values, so adding stats that have no rewards
            // keeps the current ones.
            if(newStats.HeroKillReward != null)
                this.HeroKillReward = newStats.HeroKillReward;
            if(newStats.SurvivalReward != null)
                this.SurvivalReward = newStats.SurvivalReward;
        }

        public Dictionary<string, object> GetBonusesLocalization()
        {
            // Keys name the values for localized text. minDamage and maxDamage stay plain ints,
            // while the rest are signed strings, percentages or the "{#immune}" token. damageBonus
            // is the integer midpoint of the bonuses: min 3 and max 8 give 3 + 5/2 = 5, shown as
            // "+5". An XP factor of 0.25 shows as "+25%". RewardBonus and Resistances must be
            // non-null.
            Dictionary<string, object> result = new Dictionary<string, object>(){
                {"minDamage", this.GetAttackMinDamage(AttackDefinition.BASE_ATTACK_NAME)},
                {"maxDamage", this.GetAttackMaxDamage(AttackDefinition.BASE_ATTACK_NAME)},
                {"critical", this.GetComposedStat(this.GetAttackCriticalChance(AttackDefinition.BASE_ATTACK_NAME))+"%"},
                {"hpBonus", this.GetComposedStat(this.Hp)},
                {"damageBonus", this.GetComposedStat(this.MinDamageBonus + (this.MaxDamageBonus - this.MinDamageBonus) / 2)},
                {"criticalBonus", this.GetComposedStat(this.CriticalBonus)+"%"},
                {"physicalResistance", !this.Resistances.Physical.IsImmune ? this.GetComposedStat(this.Resistances.Physical.Value) : "{#immune}"},
                {"magicalResistance",  !this.Resistances.Magic.IsImmune ? this.GetComposedStat(this.Resistances.Magic.Value) : "{#immune}"},
                {"evasion", this.GetComposedStat(this.Evasion)+"%"},
                {"xpBonus", this.GetComposedStat(this.RewardBonus.HeroXpFactor * 100)+"%"}
            };
            return result;
        }

        private string GetComposedStat(float stat)
        {
            // Positive values get a leading "+"; zero and negatives use plain ToString, so 0 gives
            // "0" and -2 gives "-2".
            if (stat > 0)
                return "+" + stat;
            else
                return stat.ToString();
        }

        public int GetAttackMinDamage()
        {
            return this.GetAttackMinDamage(AttackDefinition.BASE_ATTACK_NAME);
        }

        public int GetAttackMinDamage(string attackName)
        {
            // Starts from the flat bonus and adds the attack's own minimum only when the attack
            // exists: a bonus of 2 with an attack minimum of 4 gives 6, and an unknown name gives
            // 2.
            int min = this.MinDamageBonus;
            AttackDefinition attack = this.GetAttackDefinition(attackName);
            if (attack != null)
            {
                min += attack.GetMinDamage();
            }
            return min;
        }

        public int GetAttackMaxDamage()
        {
            return this.GetAttackMaxDamage(AttackDefinition.BASE_ATTACK_NAME);
        }

        public int GetAttackMaxDamage(string attackName)
        {
            // Mirrors the minimum: a bonus of 5 with an attack maximum of 6 gives 11.
            int max = this.MaxDamageBonus;
            AttackDefinition attack = this.GetAttackDefinition(attackName);
            if (attack != null)
            {
                max += attack.GetMaxDamage();
            }
            return max;
        }

        public float GetAttackAverageDamage()
        {
            return this.GetAttackAverageDamage(AttackDefinition.BASE_ATTACK_NAME);
        }

        public float GetAttackAverageDamage(string attackName)
        {
            int min = this.GetAttackMinDamage(attackName);
            int max = this.GetAttackMaxDamage(attackName);
            // Float division keeps the half: min 6 and max 11 give 6 + 2.5 = 8.5, unlike the
            // integer midpoint used for damageBonus.
            return min + (max - min) / 2f;
        }

        public int GetAttackCriticalChance()
        {
            return GetAttackCriticalChance(AttackDefinition.BASE_ATTACK_NAME);
        }

        public int GetAttackCriticalChance(string attackName)
        {
            int critical = this.CriticalBonus;
            AttackDefinition attack = this.GetAttackDefinition(attackName);
            if (attack != null)
            {
                // The attack's fractional chance is rounded up before it is added, so a bonus of 5
                // and a chance of 2.3 give 8.
                critical += Mathf.CeilToInt(attack.CriticalChance);
            }
            return critical;
        }

    }
}
