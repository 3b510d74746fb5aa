/*
 * Turns the combat view config DTO into one CombatViewSettings object. Map first builds the
 * relation-type and status-type dictionaries and the status list, then yields. Next it maps the
 * unit views against the relation types and yields again. Last it maps the spells, equipment and
 * weather, along with the animation defaults. Equipment goes through the local MapEquipmentView,
 * which uses the same relation types and falls back to a new one for an unknown name. The settings
 * are assigned on the last line only, after every group is mapped.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatViewSettingsParser : BaseSettingsParser<CombatViewConfigDto>
    {
        /// <summary>
        /// The path goes unchanged to BaseSettingsParser.
        /// </summary>
        public CombatViewSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Coroutine like the terrain parser: each group of views is mapped in turn, and the
        /// finished settings are added to the model.
        /// </summary>
        protected override IEnumerator Map(CombatViewConfigDto config, ParserContext context)
        {
            // Relation types are keyed by their lower-case name, and a duplicate name throws on
            // Add. A relation without a distance takes the default one.
            float defaultDistance = config.RelationTypes.DefaultDistance;
            var relationTypes = new Dictionary<string, CombatViewRelationTypeDefinition>();
            var relationTypeMapper = MapperFactory.Get<CombatViewRelationTypeMapper>();
            foreach (CombatViewRelationTypeDto relationTypeDto in config.RelationTypes.Types)
            {
                // Each relation type receives the one DefaultDistance read from the RelationTypes
                // element.
                var relationType = relationTypeMapper.Map(relationTypeDto, defaultDistance);
                relationTypes.Add(relationType.Name, relationType);
            }

            // Status type views are keyed by their lower-case name, and a duplicate name makes
            // Dictionary.Add throw.
            var statusTypes = new Dictionary<string, StatusTypeViewDefinition>();
            var statusTypeMapper = MapperFactory.Get<StatusTypeViewDefinitionMapper>();
            foreach (StatusTypeViewDto statusDto in config.StatusTypes)
            {
                var statusType = statusTypeMapper.Map(statusDto);
                statusTypes.Add(statusType.Name, statusType);
            }

            var statuses = new List<StatusViewDefinition>();
            var statusMapper = MapperFactory.Get<StatusViewDefinitionMapper>();
            foreach (StatusViewDto statusDto in config.Statuses)
            {
                // Statuses stay in a plain list in file order, with no key, so repeats are kept.
                statuses.Add(statusMapper.Map(statusDto));
            }
            // First pause: the lookup tables are complete before any unit view needs them.
            yield return null;

            var unitViews = new List<UnitViewDefinition>();
            var unitViewMapper = MapperFactory.Get<UnitViewDefinitionMapper>();
            foreach (UnitViewDefinitionDto unitViewDto in config.Units.Units)
            {
                // Unit views are looked up against the finished relationTypes dictionary, which is
                // why relation types are mapped first.
                unitViews.Add(unitViewMapper.Map(unitViewDto, relationTypes));
            }
            // Second pause, so Map runs in three steps for whatever drives this enumerator.
            yield return null;

            var spellViews = new List<SpellViewDefinition>();
            var spellViewMapper = MapperFactory.Get<SpellViewDefinitionMapper>();
            foreach (SpellViewDefinitionDto spellViewDto in config.Spells)
            {
                spellViews.Add(spellViewMapper.Map(spellViewDto));
            }

            var equipmentViews = new List<EquipmentViewDefinition>();
            foreach (EquipmentViewDefinitionDto equipmentViewDto in config.Equipments)
            {
                // Equipment views get no mapper from MapperFactory; MapEquipmentView builds them
                // here.
                equipmentViews.Add(MapEquipmentView(equipmentViewDto, relationTypes));
            }

            var weatherViews = new List<WeatherViewDefinition>();
            var weatherViewMapper = MapperFactory.Get<WeatherViewDefinitionMapper>();
            foreach (WeatherViewDefinitionDto weatherViewDto in config.Weathers)
            {
                weatherViews.Add(weatherViewMapper.Map(weatherViewDto));
            }

            // Only the default get-hit and death animation names are kept.
            var animations = new CombatAnimationsDefinition(config.Animations.DefaultGetHitAnimation, config.Animations.DefaultDeathAnimation);
            // DefaultDistance is stored again on the settings, next to the values copied into each
            // relation type.
            context.Settings = new CombatViewSettings(defaultDistance, unitViews, spellViews, equipmentViews, weatherViews, statusTypes, statuses, animations);
        }

        /// <summary>
        /// Like a unit view: the relation type is the one of the equipment's name, and the stats
        /// are keyed by level, which must not repeat.
        /// </summary>
        private static EquipmentViewDefinition MapEquipmentView(EquipmentViewDefinitionDto source, Dictionary<string, CombatViewRelationTypeDefinition> relationTypes)
        {
            CombatViewRelationTypeDefinition relationType = null;
            // The && short-circuits, so an empty name skips the lookup and leaves relationType
            // null. The key is lower-cased: a name "Sword" looks up "sword".
            if (!string.IsNullOrEmpty(source.Name) && !relationTypes.TryGetValue(source.Name.ToLower(), out relationType))
            {
                // An unknown name gets a new definition holding only the lower-cased name. It is
                // not added to relationTypes, so each such equipment gets its own instance.
                relationType = new CombatViewRelationTypeDefinition(source.Name.ToLower());
            }
            // Stays null, not an empty dictionary, when Stats is missing or empty.
            SortedDictionary<int, CombatStatsViewDefinition> levels = null;
            if (source.Stats != null && source.Stats.Count > 0)
            {
                var statsMapper = MapperFactory.Get<CombatStatsViewMapper>();
                levels = new SortedDictionary<int, CombatStatsViewDefinition>();
                foreach (CombatStatsViewDto stats in source.Stats)
                {
                    // The sorted dictionary keeps levels in ascending order whatever the file
                    // order, so levels 3, 1, 2 are stored as 1, 2, 3; a repeated Level throws an
                    // ArgumentException.
                    levels.Add(stats.Level, statsMapper.Map(stats));
                }
            }
            // An absent ShowInfo or ShowView counts as true.
            return new EquipmentViewDefinition(source.Code, source.Name, relationType, source.ParentAnchor, source.HitSoundId, source.EquipSoundId,
                source.ShowInfo ?? true, source.ShowView ?? true, levels);
        }
    }
}
