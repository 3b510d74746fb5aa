/*
 * Builds a UnitDefinition from its DTO: each per-level stats DTO is paired with that level's view
 * definition and mapped by CombatStatsMapper, the results are collected by level, and an optional
 * last-level loop entry is mapped the same way. Category and element strings are resolved against
 * the modifier dictionary, and the view definition, tags and defaults for the attack flags are
 * folded into the result.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class UnitDefinitionMapper : IMapper<UnitDefinition, UnitDefinitionDto, Dictionary<string, ModifierType>, CombatViewSettings, Dictionary<string, SkillType>>
    {
        /// <summary>
        /// Assigned at the start of each Map call; GetStatsDef reads it, so it must only run after
        /// that assignment.
        /// </summary>
        private CombatStatsMapper statsMapper;

        public UnitDefinition Map(UnitDefinitionDto source, Dictionary<string, ModifierType> modifierTypes, CombatViewSettings combatViewSettings, Dictionary<string, SkillType> skillTypes)
        {
            // Keyed by level, so stats come out in ascending level order; a second stats entry
            // with a level already present makes Add throw.
            var stats = new SortedList<int, CombatStatsDefinition>();


            this.statsMapper = MapperFactory.Get<CombatStatsMapper>();

            var unitViewDefinition = combatViewSettings.GetUnitViewDefinition(source.Code);
            foreach (var statsDto in source.Stats)
            {
                var statsDef = GetStatsDef(source.Code, statsDto, unitViewDefinition, combatViewSettings, skillTypes);
                if (statsDef != null)
                {
                    stats.Add(statsDef.Level, statsDef);
                }
            }

            CombatStatsDefinition lastLevelLoop = null;
            if (source.LastLevelLoop != null)
            {
                lastLevelLoop = GetStatsDef(source.Code, source.LastLevelLoop, unitViewDefinition, combatViewSettings, skillTypes);
            }

            var category = ParseModifier(source.Category, modifierTypes);
            var element = ParseModifier(source.Element, modifierTypes);

            // A missing CanAttack or CanBeAttacked counts as true; only an explicit false disables
            // it.
            var unit = new UnitDefinition(source.Code, !source.CanAttack.HasValue || source.CanAttack.Value, !source.CanBeAttacked.HasValue || source.CanBeAttacked.Value, category, element, AttackDefinitionMapper.ParseAttackType(source.AttackType), source.ChestProbability, source.OnlyEnemy, CsvHelper.GetStringsSet(source.Tags), stats, lastLevelLoop, unitViewDefinition);
            return unit;
        }

        /// <summary>
        /// Returns null for a null or empty name. Otherwise the name is lowercased before lookup,
        /// so "Fire" finds the "fire" entry; a name with no entry yields a new ModifierType
        /// carrying the lowercased name.
        /// </summary>
        public static ModifierType ParseModifier(string source, Dictionary<string, ModifierType> modifiers)
        {
            return (!string.IsNullOrEmpty(source)) ? ((modifiers.ContainsKey(source.ToLower())) ? modifiers[source.ToLower()] : new ModifierType(source.ToLower())) : null;
        }

        /// <summary>
        /// When the unit's view definition lists any levels, every stats level must appear in it or
        /// loading fails; a unit with no view levels gets an empty view definition for each level
        /// instead.
        /// </summary>
        CombatStatsDefinition GetStatsDef(int unitCode, CombatStatsDto statsDto, UnitViewDefinition viewDefinition, CombatViewSettings combatViewSettings, Dictionary<string, SkillType> skillTypes)
        {
            var statsViewDefinition = CombatStatsViewDefinition.Empty(statsDto.Level);


            if (viewDefinition.Levels != null && viewDefinition.Levels.Count > 0)
            {
                if (viewDefinition.Levels.ContainsKey(statsDto.Level))
                {
                    statsViewDefinition = viewDefinition.Levels[statsDto.Level];
                }
                else
                {
                    // This throw is outside the try below, so its message is not prefixed again
                    // with the unit code.
                    throw new Exception("No CombatStatsViewDefinition for level " + statsDto.Level + " for unitCode: " + unitCode + ". Check combat-view-config.xml");
                }
            }

            try
            {
                var statsDef = statsMapper.Map(unitCode, statsDto, statsViewDefinition, combatViewSettings, skillTypes);
                return statsDef;
            }
            catch (Exception e)
            {
                // The unit code is prefixed to the inner message to name the unit whose stats
                // failed.
                throw new Exception("UnitDefinition Code " + unitCode + ". " + e.Message);
            }

        }

    }
}
