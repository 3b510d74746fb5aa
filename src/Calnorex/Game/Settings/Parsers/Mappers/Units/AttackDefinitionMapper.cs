using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    /// <summary>
    /// Maps an attack of a unit level, a skill, an equipment or a spell. Damage is written "min-max"
    /// or as one number; healing likewise, and becomes negative damage. The attack's view comes
    /// from the level's view by the attack's name, or is given.
    /// </summary>
    public class AttackDefinitionMapper : IMapper<AttackDefinition, int, AttackDto, CombatStatsViewDefinition, CombatViewSettings, Dictionary<string, SkillType>>
    {
        public AttackDefinition Map(int sourceCode, AttackDto source, CombatStatsViewDefinition statsView, CombatViewSettings combatViewSettings,
            Dictionary<string, SkillType> skillTypes)
        {
            AttackViewDefinition view = statsView.Attacks != null ? statsView.GetAttack(source.Name) : null;
            return Map(sourceCode, source, view, combatViewSettings, skillTypes);
        }

        public AttackDefinition Map(int sourceCode, AttackDto source, AttackViewDefinition view, CombatViewSettings combatViewSettings,
            Dictionary<string, SkillType> skillTypes)
        {
            var damageTypes = new HashSet<DamageType>();
            foreach (string damageType in CsvHelper.GetStrings(source.DamageTypes))
            {
                damageTypes.Add(ResistancesDefinitionMapper.ParseDamageType(damageType));
            }

            int? minDamage = ParseMinDamage(source.Damage);
            int? maxDamage = ParseMaxDamage(source.Damage);
            if (!string.IsNullOrEmpty(source.Healing))
            {
                minDamage = -ParseMinDamage(source.Healing);
                maxDamage = -ParseMaxDamage(source.Healing);
            }

            var statuses = new List<StatusDefinition>();
            if (source.Statuses != null)
            {
                foreach (StatusDto status in source.Statuses)
                {
                    StatusViewDefinition statusView = view != null && view.HasStatusView(status.StatusClass) ?
                        view.GetStatusView(status.Name, status.StatusClass) : combatViewSettings.GetStatusView(status.Name, status.StatusClass);
                    statuses.Add(MapStatus(status, statusView));
                }
            }

            // A modifier against an opponent's tag bonuses the unit, one against a status the
            // statuses.
            var unitModifiers = new List<DamageModifier>();
            var statusModifiers = new List<DamageModifier>();
            if (source.Modifiers != null)
            {
                DamageModifierMapper modifierMapper = MapperFactory.Get<DamageModifierMapper>();
                foreach (DamageModifierDto modifierDto in source.Modifiers)
                {
                    DamageModifier modifier = modifierMapper.Map(modifierDto);
                    (modifier.Opponent != null ? unitModifiers : statusModifiers).Add(modifier);
                }
            }

            SkillType skillType = null;
            if (!string.IsNullOrEmpty(source.SkillType) && !skillTypes.TryGetValue(source.SkillType, out skillType))
            {
                throw new Exception("Attack " + source.Name + " of " + sourceCode + " has the unknown skill type " + source.SkillType);
            }

            return new AttackDefinition(sourceCode, source.Name, damageTypes, ParseAttackType(source.AttackType), ParseTargetType(source.TargetType),
                source.TargetsCount, minDamage, maxDamage, source.CriticalChance ?? 0f, source.CriticalMultiplier ?? 1f, source.Precision ?? 0f,
                source.Sp ?? 0, source.Cooldown ?? 0, source.Priority ?? 0, source.Chance ?? 100f, statuses, unitModifiers, statusModifiers,
                source.AttackClass, view, skillType);
        }

        private static StatusDefinition MapStatus(StatusDto source, StatusViewDefinition view)
        {
            var damageTypes = new HashSet<DamageType>();
            foreach (string damageType in CsvHelper.GetStrings(source.DamageTypes))
            {
                damageTypes.Add(ResistancesDefinitionMapper.ParseDamageType(damageType));
            }

            BuffDefinition buff = BuffDefinition.Empty();
            if (source.Buff != null)
            {
                BuffDto buffDto = source.Buff;
                var modifiers = new Dictionary<DamageType, DamageModifier>();
                if (buffDto.Modifiers != null)
                {
                    DamageModifierMapper modifierMapper = MapperFactory.Get<DamageModifierMapper>();
                    foreach (DamageModifierDto modifierDto in buffDto.Modifiers)
                    {
                        DamageModifier modifier = modifierMapper.Map(modifierDto);
                        modifiers[modifier.DamageType] = modifier;
                    }
                }
                buff = new BuffDefinition(ParseMinDamage(buffDto.DamageBonus) ?? 0, ParseMaxDamage(buffDto.DamageBonus) ?? 0,
                    buffDto.CriticalBonus ?? 0f, buffDto.CriticalWeakness ?? 0f, buffDto.PrecisionBonus ?? 0f, buffDto.EvasionBonus ?? 0f,
                    buffDto.DamageMultiplier ?? 1f, buffDto.DamageWeaknessMultiplier ?? 1f, CsvHelper.GetLowerStringsSet(buffDto.BuffTypes),
                    MapperFactory.Get<ResistancesDefinitionMapper>().Map(buffDto.Resistances), modifiers);
            }

            // A status without a buff has the neutral one. A status applies every time and lasts until it ends on its own unless told otherwise;
            // it goes with the unit that dies.
            return new StatusDefinition(source.Name, source.StatusClass, source.Type, CsvHelper.GetLowerStringsSet(source.Overrides), damageTypes,
                source.Chance ?? 100, source.Duration, source.RemoveOnDeath ?? true, ParseMinDamage(source.ApplyValue), ParseMaxDamage(source.ApplyValue),
                StatusesMapper.ParseParameters(source.Params), view, buff);
        }

        /// <summary>
        /// An attack type by name, in any case; a null or empty name is None.
        /// </summary>
        public static AttackType ParseAttackType(string value)
        {
            return string.IsNullOrEmpty(value) ? AttackType.None : (AttackType)Enum.Parse(typeof(AttackType), value.Trim(), true);
        }

        /// <summary>
        /// A target type by name, in any case; a null or empty name is an opponent.
        /// </summary>
        private static TargetType ParseTargetType(string value)
        {
            return string.IsNullOrEmpty(value) ? TargetType.Opponent : (TargetType)Enum.Parse(typeof(TargetType), value.Trim(), true);
        }

        /// <summary>
        /// The lower bound of "min-max", or the one number given; null when nothing is.
        /// </summary>
        public static int? ParseMinDamage(string value)
        {
            int[] bounds = ParseRange(value);
            return bounds == null ? (int?)null : bounds[0];
        }

        /// <summary>
        /// The upper bound of "min-max", or the one number given; null when nothing is.
        /// </summary>
        public static int? ParseMaxDamage(string value)
        {
            int[] bounds = ParseRange(value);
            return bounds == null ? (int?)null : bounds[bounds.Length - 1];
        }

        private static int[] ParseRange(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            string[] parts = value.Split('-');
            return Array.ConvertAll(parts, part => int.Parse(part.Trim()));
        }
    }
}
