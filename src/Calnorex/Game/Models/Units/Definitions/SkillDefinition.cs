/*
 * Describes a combat skill: when it fires, its cooldowns, use limit and chance, the class that
 * runs it, its attacks, free-form string parameters and its view. The constructor turns the
 * trigger text into a SkillTrigger through GetTrigger. The lookup helpers search the attack list
 * and parameter table without throwing on a missing entry.
 */
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class SkillDefinition
    {
        public string Name { get; private set; }
        public SkillTrigger Trigger { get; private set; }
        public int InitialCooldown { get; private set; }
        public int Cooldown { get; private set; }
        public int? Uses { get; private set; }
        public float Chance { get; private set; }
        public string SkillClass { get; private set; }
        public List<AttackDefinition> Attacks { get; private set; }
        /// <summary>
        /// The first attack in the list counts as the main one; a null or empty list gives null.
        /// </summary>
        public AttackDefinition MainAttack { get { return Attacks != null && Attacks.Count > 0 ? Attacks[0] : null; } }
        public Dictionary<string, string> Parameters { get; private set; }
        public SkillViewDefinition View { get; private set; }

        public SkillDefinition(string name, 
                               string trigger,
                               int initialCooldown,
                               int cooldown,
                               int? uses,
                               float chance,
                               string skillClass,
                               List<AttackDefinition> attacks,
                               Dictionary<string, string> parameters,
                               SkillViewDefinition skillViewDefinition)
        {
            Name = name;
            Trigger = GetTrigger(trigger);
            InitialCooldown = initialCooldown;
            Cooldown = cooldown;
            Uses = uses;
            Chance = chance;
            SkillClass = skillClass;
            Attacks = attacks;
            Parameters = parameters;
            View = skillViewDefinition;
        }

        public AttackDefinition GetAttackDefinition(string name)
        {
            // Returns the first attack whose name matches exactly, or null. Unlike MainAttack, a
            // null Attacks list throws here.
            foreach (AttackDefinition attack in Attacks)
            {
                if (attack.Name == name)
                {
                    return attack;
                }
            }

            return null;
        }

        public bool HasParameter(string paramName)
        {
            return Parameters.ContainsKey(paramName);
        }

        public string GetParameter(string paramName)
        {
            string paramValue = null;

            // TryGetValue leaves paramValue null on a miss, so a missing parameter and one stored
            // as null both read as null; use HasParameter to tell them apart.
            Parameters.TryGetValue(paramName, out paramValue);

            return paramValue;
        }

        private SkillTrigger GetTrigger(string trigger)
        {
            // Matching ignores case, so "OnKill" and "onkill" give the same trigger, and
            // unrecognised text gives SkillTrigger.None. The trigger text must not be null,
            // because ToLower is called on it.
            switch (trigger.ToLower())
            {
                case "oncombatstart": return SkillTrigger.OnCombatStart;
                case "onwavestart":   return SkillTrigger.OnWaveStart;
                case "onroundstart":  return SkillTrigger.OnRoundStart;
                case "onroundend":    return SkillTrigger.OnRoundEnd;
                case "ongethit":      return SkillTrigger.OnGetHit;
                case "ongetdamaged":  return SkillTrigger.OnGetDamaged;
                case "onkill":        return SkillTrigger.OnKill;
                case "onhit":         return SkillTrigger.OnHit;
                case "onunitkilled":  return SkillTrigger.OnUnitKilled;
                default:              return SkillTrigger.None;
            }
            
        }
    }
}
