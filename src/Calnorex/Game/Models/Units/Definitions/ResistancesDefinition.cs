/*
 * Models a unit's resistances: one Resistance, a value with an immunity flag, for each of ten
 * damage types, plus a set of status names the unit is immune to. GetResistance maps a DamageType
 * to its slot, and IsImmune reads the flag from that slot. Definitions combine with +, which adds
 * values slot by slot and unions the status sets. Empty supplies a zero starting point and Clone a
 * copy of the container.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class Resistance
    {
        public bool IsImmune { get; private set; }
        /// <summary>
        /// This is a public writable field, unlike IsImmune, so writing it on a Resistance shared
        /// between definitions changes all of them.
        /// </summary>
        public int Value;

        public Resistance(int value, bool isImmune)
        {
            Value = value;
            IsImmune = isImmune;
        }

        public static Resistance operator + (Resistance r1, Resistance r2)
        {
            // Values add, and immunity from either side wins: (10, not immune) + (5, immune) gives
            // (15, immune).
            return new Resistance(r1.Value + r2.Value, r1.IsImmune || r2.IsImmune);
        }
    }

    public class ResistancesDefinition
    {
        public Resistance Physical { get; private set; }
        public Resistance Magic { get; private set; }
        public Resistance Burn { get; private set; }
        public Resistance Poison { get; private set; }
        public Resistance Frost { get; private set; }
        public Resistance Electricity { get; private set; }
        public Resistance Stone { get; private set; }
        public Resistance Daze { get; private set; }
        public Resistance Bleed { get; private set; }
        public Resistance Critical { get; private set; }
        public HashSet<string> StatusImmunities { get; private set; }

        public ResistancesDefinition(Resistance physical,
                                     Resistance magic,
                                     Resistance burn,
                                     Resistance poison,
                                     Resistance frost,
                                     Resistance electricity,
                                     Resistance stone,
                                     Resistance daze,
                                     Resistance bleed,
                                     Resistance critical,
                                     HashSet<string> statusImmunities)
        {
            Physical = physical;
            Magic = magic;
            Burn = burn;
            Poison = poison;
            Frost = frost;
            Electricity = electricity;
            Stone = stone;
            Daze = daze;
            Bleed = bleed;
            Critical = critical;
            StatusImmunities = statusImmunities;
        }

        public bool IsImmune(DamageType damageType)
        {
            return GetResistance(damageType).IsImmune;
        }

        public Resistance GetResistance(DamageType damageType)
        {
            switch (damageType)
            {
                case DamageType.Physical:    return Physical;
                case DamageType.Magic:       return Magic;
                case DamageType.Burn:        return Burn;
                case DamageType.Poison:      return Poison;
                case DamageType.Frost:       return Frost;
                case DamageType.Electricity: return Electricity;
                case DamageType.Stone:       return Stone;
                case DamageType.Daze:        return Daze;
                case DamageType.Bleed:       return Bleed;
                case DamageType.Critical:    return Critical;      
                // Any type without a slot, such as None, gets a new zero, non-immune Resistance,
                // so IsImmune reports false for it.
                default:                     return new Resistance(0, false);
            }
        }

        public bool IsStatusImmune(string statusType)
        {
            // Membership is tested with the StatusImmunities set's own comparer.
            return StatusImmunities.Contains(statusType);
        }

        public static ResistancesDefinition Empty()
        {
            // All ten slots point to this one object, so writing Value through any slot of an
            // Empty definition shows in every slot.
            Resistance emptyResistance = new Resistance(0, false);
            return new ResistancesDefinition(emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, emptyResistance, new HashSet<string>());
        }

        public ResistancesDefinition Clone()
        {
            // Creates a new container but shares the same Resistance objects and the same
            // StatusImmunities set as the source.
            return new ResistancesDefinition(Physical, Magic, Burn, Poison, Frost, Electricity, Stone, Daze, Bleed, Critical, StatusImmunities);
        }

        public static ResistancesDefinition operator +(ResistancesDefinition r1, ResistancesDefinition r2)
        {
            // A new set is built, so the union does not modify either operand's immunity set.
            HashSet<string> statusImmunities = new HashSet<string>(r1.StatusImmunities);
            statusImmunities.UnionWith(r2.StatusImmunities);

            // Each slot is summed through Resistance +, giving new Resistance objects. Every slot
            // of both operands must be non-null, because the operator reads Value from each side.
            return new ResistancesDefinition(r1.Physical + r2.Physical,
                                             r1.Magic + r2.Magic,
                                             r1.Burn + r2.Burn,
                                             r1.Poison + r2.Poison,
                                             r1.Frost + r2.Frost,
                                             r1.Electricity + r2.Electricity,
                                             r1.Stone + r2.Stone,
                                             r1.Daze + r2.Daze,
                                             r1.Bleed + r2.Bleed,
                                             r1.Critical + r2.Critical,
                                             statusImmunities);
        }
    }
}
