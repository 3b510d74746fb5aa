/*
 * Builds unit and combat-rule settings from the combat config DTO in stages separated by yields.
 * Skill types and modifier types are built first as name-keyed lookups. They are then handed, with
 * the already loaded combat view settings, to the unit, spell, equipment and weather mappers; only
 * units and equipment use the modifier types. Rules are mapped last, and both settings objects are
 * set together at the end. MapEquipment builds equipment definitions here rather than through a
 * mapper, reusing the unit mapper's modifier parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatSettingsParser : BaseSettingsParser<CombatConfigDto>
    {
        public CombatSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Maps the units, spells, equipments and weathers against the combat views, which must be
        /// parsed first, and adds the unit settings and the combat rules to the model.
        /// </summary>
        protected override IEnumerator Map(CombatConfigDto config, ParserContext context)
        {
            CombatViewSettings viewSettings = context.SettingsModel.GetSettings<CombatViewSettings>();

            var skillTypes = new Dictionary<string, SkillType>();
            var skillTypeMapper = MapperFactory.Get<SkillTypeMapper>();
            foreach (SkillTypeDto skillType in config.SkillTypes)
            {
                SkillType skillTypeDefinition = skillTypeMapper.Map(skillType);
                // Keyed by the name exactly as mapped, so unlike modifier types these keys are
                // case-sensitive; Add throws on a repeated name.
                skillTypes.Add(skillTypeDefinition.Name, skillTypeDefinition);
            }

            // Modifier types are keyed by their lower-case name, as the unit mapper looks them up.
            var modifierTypes = new Dictionary<string, ModifierType>();
            var damageModifierMapper = MapperFactory.Get<DamageModifierMapper>();
            foreach (ModifierTypeDto modifierTypeDto in config.ModifierTypes.Types)
            {
                var modifierType = new ModifierType(modifierTypeDto.Name.ToLower());
                // A type with no opponent modifiers is allowed: a null list is treated as empty.
                foreach (DamageModifierDto modifier in modifierTypeDto.OpponentModifier ?? new List<DamageModifierDto>())
                {
                    modifierType.AddModifier(damageModifierMapper.Map(modifier));
                }
                // Because names are lower-cased first, "Fire" and "fire" collide here and Add
                // throws.
                modifierTypes.Add(modifierType.Name, modifierType);
            }
            yield return null;

            var units = new List<UnitDefinition>();
            var unitMapper = MapperFactory.Get<UnitDefinitionMapper>();
            // Units need the modifier types, views and skill types built above, which is why those
            // come first.
            foreach (UnitDefinitionDto unit in config.Units)
            {
                units.Add(unitMapper.Map(unit, modifierTypes, viewSettings, skillTypes));
            }
            yield return null;

            var spells = new List<SpellDefinition>();
            var spellMapper = MapperFactory.Get<SpellDefinitionMapper>();
            foreach (SpellDefinitionDto spell in config.Spells)
            {
                // Spells and weathers take no modifier types.
                spells.Add(spellMapper.Map(spell, viewSettings, skillTypes));
            }

            var equipments = new List<EquipmentDefinition>();
            foreach (EquipmentDefinitionDto equipment in config.Equipments)
            {
                equipments.Add(MapEquipment(equipment, modifierTypes, viewSettings, skillTypes));
            }

            var weathers = new List<WeatherDefinition>();
            var weatherMapper = MapperFactory.Get<WeatherDefinitionMapper>();
            foreach (WeatherDefinitionDto weather in config.Weathers)
            {
                weathers.Add(weatherMapper.Map(weather, viewSettings, skillTypes));
            }
            yield return null;

            // Keyed by Id; Add throws on a duplicate rule id.
            var rules = new Dictionary<string, CombatRulesDefinition>();
            var rulesMapper = MapperFactory.Get<CombatRulesDefinitionMapper>();
            foreach (CombatRulesDto rule in config.Rules)
            {
                CombatRulesDefinition ruleDefinition = rulesMapper.Map(rule);
                rules.Add(ruleDefinition.Id, ruleDefinition);
            }

            // Set only after every stage has run; stopping the enumerator early leaves neither
            // settings object set.
            context.Settings = new UnitSettings(units, spells, equipments, weathers);
            context.Settings = new CombatRulesSettings(rules);
        }

        /// <summary>
        /// Like a unit: the view is the one of the same code, and each level's stats take the view
        /// of that level, or an empty one when the view lists no levels.
        /// </summary>
        private static EquipmentDefinition MapEquipment(EquipmentDefinitionDto source, Dictionary<string, ModifierType> modifierTypes, CombatViewSettings viewSettings, Dictionary<string, SkillType> skillTypes)
        {
            EquipmentViewDefinition view = viewSettings.GetEquipmentViewDefinition(source.Code);
            var statsMapper = MapperFactory.Get<CombatStatsMapper>();
            // A SortedList keeps levels in ascending order whatever order the stats appear in, and
            // Add throws on two stats with the same level.
            var levels = new SortedList<int, CombatStatsDefinition>();
            foreach (CombatStatsDto stats in source.Stats)
            {
                // Also covers a view that lists levels but not this one: level 3 with view levels
                // 1 and 2 gets Empty(3).
                CombatStatsViewDefinition statsView = view.Levels != null && view.Levels.ContainsKey(stats.Level) ? view.Levels[stats.Level] : CombatStatsViewDefinition.Empty(stats.Level);
                levels.Add(stats.Level, statsMapper.Map(source.Code, stats, statsView, viewSettings, skillTypes));
            }
            // Null or empty gives EquipmentType.None; otherwise the name is parsed ignoring case,
            // so any casing of a member name matches, and an unknown name makes Enum.Parse throw.
            EquipmentType type = string.IsNullOrEmpty(source.EquipmentType) ? EquipmentType.None : (EquipmentType)Enum.Parse(typeof(EquipmentType), source.EquipmentType, true);
            // Category and element both resolve through the unit mapper's ParseModifier against
            // the same modifier-type dictionary the units use.
            return new EquipmentDefinition(source.Code, UnitDefinitionMapper.ParseModifier(source.Category, modifierTypes), UnitDefinitionMapper.ParseModifier(source.Element, modifierTypes),
                type, AttackDefinitionMapper.ParseAttackType(source.AttackType), CsvHelper.GetStringsSet(source.Tags), levels, view);
        }
    }
}
