/*
 * Describes an extra damage amount and ratio attached to an opponent name, a status type or a
 * damage type, and combines such modifiers. The Empty factories fill exactly one key with zero
 * damage and ratio, for use as neutral results. SumModifiers merges two per-damage-type tables and
 * uses the + operator when both hold the same damage type.
 */
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class DamageModifier
    {
        public string Opponent { get; private set; }
        public string StatusType { get; private set; }
        public DamageType DamageType { get; private set; }
        public int Damage { get; private set; }
        public int DamageRatio { get; private set; }

        public DamageModifier(string opponent, string statusType, DamageType damageType, int damage, int damageRatio)
        {
            Opponent = opponent;
            StatusType = statusType;
            DamageType = damageType;
            Damage = damage;
            DamageRatio = damageRatio;
        }

        public static DamageModifier EmptyOpponentMod(string opponent)
        {
            return new DamageModifier(opponent, null, DamageType.None, 0, 0);
        }

        public static DamageModifier EmptyStatusMod(string statusType)
        {
            return new DamageModifier(null, statusType, DamageType.None, 0, 0);
        }

        public static DamageModifier EmptyDamageTypeMod(DamageType damageType)
        {
            return new DamageModifier(null, null, damageType, 0, 0);
        }

        /// <summary>
        /// Returns a new dictionary and writes to neither input; a null table counts as empty.
        /// Entries from mod1 are taken as they are, and each mod2 entry is either added to the mod1
        /// entry with the same key or inserted.
        /// </summary>
        public static Dictionary<DamageType, DamageModifier> SumModifiers(Dictionary<DamageType, DamageModifier> mod1, Dictionary<DamageType, DamageModifier> mod2)
        {
            Dictionary<DamageType, DamageModifier> sum = new Dictionary<DamageType, DamageModifier>();

            if (mod1 != null)
            {
                foreach(KeyValuePair<DamageType, DamageModifier> damageTypeMod in mod1)
                {
                    sum[damageTypeMod.Key] = damageTypeMod.Value;
                }
            }

            if (mod2 != null)
            {
                foreach (KeyValuePair<DamageType, DamageModifier> damageTypeMod in mod2)
                {
                    if (sum.ContainsKey(damageTypeMod.Key))
                    {
                        sum[damageTypeMod.Key] += damageTypeMod.Value;
                    }
                    else
                    {
                        sum[damageTypeMod.Key] = damageTypeMod.Value;
                    }
                }
            }

            return sum;
        }

        public static DamageModifier operator +(DamageModifier mod1, DamageModifier mod2)
        {
            // Throws only when opponent, status type and damage type all differ; if any one
            // matches, the sum goes ahead and keeps mod1's three keys. Example: Damage 5, ratio 10
            // plus Damage 3, ratio 20 gives Damage 8, ratio 30.
            if(mod1.Opponent != mod2.Opponent && mod1.StatusType != mod2.StatusType && mod1.DamageType != mod2.DamageType)
            {
                throw new InvalidOperationException("Can't add OpponentModifiers of different types");
            }

            return new DamageModifier(mod1.Opponent, mod1.StatusType, mod1.DamageType, mod1.Damage + mod2.Damage, mod1.DamageRatio + mod2.DamageRatio);
        }
    }
}
