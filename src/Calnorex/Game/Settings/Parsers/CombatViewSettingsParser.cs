using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Views;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatViewSettingsParser : BaseSettingsParser<CombatViewConfigDto>
    {
        public CombatViewSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Coroutine like the terrain parser: each mapper is yielded, and the finished settings are
        /// added to the context under the ViewSettings type.
        /// </summary>
        protected override IEnumerator Map(CombatViewConfigDto config, ParserContext context)
        {
            // Animation state names and times are copied straight from the config, with no
            // conversion or validation here.
            var combatAnimationsDefinition = new CombatAnimationsDefinition
            {
                StandAnimationState = config.StandAnimationState,
                MovingAnimationState = config.MovingAnimationState,
                AttackReadyAnimationState = config.AttackReadyAnimationState,
                TakeHitAnimationState = config.TakeHitAnimationState,
                MeleeAttackAnimationState = config.MeleeAttackAnimationState,
                MissedMeleeAttackAnimationState = config.MissedMeleeAttackAnimationState,
                RangedAttackAnimationState = config.RangedAttackAnimationState,
                MissedRangedAttackAnimationState = config.MissedRangedAttackAnimationState,
                DeadAnimationState = config.DeadAnimationState,
                WinnerAnimationState = config.WinnerAnimationState,
                StandAnimationTime = config.StandAnimationTime,
                MovingAnimationTime = config.MovingAnimationTime,
                AttackReadyAnimationTime = config.AttackReadyAnimationTime,
                TakeHitAnimationTime = config.TakeHitAnimationTime,
                MeleeAttackAnimationTime = config.MeleeAttackAnimationTime,
                MissedMeleeAttackAnimationTime = config.MissedMeleeAttackAnimationTime,
                RangedAttackAnimationTime = config.RangedAttackAnimationTime,
                MissedRangedAttackAnimationTime = config.MissedRangedAttackAnimationTime,
                DeadAnimationTime = config.DeadAnimationTime,
                WinnerAnimationTime = config.WinnerAnimationTime
            };

            // Status type views are keyed by Type, and a duplicate Type makes Dictionary.Add
            // throw.
            var statusTypeViewDefinitions = new Dictionary<string, StatusTypeViewDefinition>();
            var statusTypeViewDefinitionMapper = new StatusTypeViewDefinitionMapper();
            foreach (StatusTypeViewDto statusDto in config.StatusTypes)
            {
                var statusType = new StatusTypeViewDefinition();
                yield return statusTypeViewDefinitionMapper.Map(statusDto, statusType, context, this._path);
                // Type is read after the yield, because the mapper fills the definition in place.
                statusTypeViewDefinitions.Add(statusType.Type, statusType);
            }

            // Status views go into a list, so duplicates are kept in config order.
            var statuses = new List<StatusViewDefinition>();
            var statusViewDefinitionMapper = new StatusViewDefinitionMapper();
            foreach (StatusViewDto statusDto in config.Statuses)
            {
                var statusView = new StatusViewDefinition();
                yield return statusViewDefinitionMapper.Map(statusDto, statusView, context, this._path);
                statuses.Add(statusView);
            }

            // Relation types are keyed by Type, and a duplicate Type throws on Add.
            var combatViewRelationTypeDefinitions = new Dictionary<string, CombatViewRelationTypeDefinition>();
            var combatViewRelationTypeMapper = new CombatViewRelationTypeMapper();
            foreach (CombatViewRelationTypeDto combatViewRelationTypeDto in config.CombatViewRelationTypes)
            {
                var combatViewRelationType = new CombatViewRelationTypeDefinition();
                yield return combatViewRelationTypeMapper.Map(combatViewRelationTypeDto, combatViewRelationType, context, this._path);
                // The key is read from the mapped definition, not from the DTO.
                combatViewRelationTypeDefinitions.Add(combatViewRelationType.Type, combatViewRelationType);
            }

            var combatViewSettings = new Commons.Settings.Views.ViewSettings();
            var unitViews = new List<UnitViewDefinition>();
            var unitViewDefinitionMapper = new UnitViewDefinitionMapper();
            foreach (UnitViewDefinitionDto unitViewDto in config.UnitViews)
            {
                var unitViewDefinition = new UnitViewDefinition();
                yield return unitViewDefinitionMapper.Map(unitViewDto, unitViewDefinition, context, this._path);
                unitViews.Add(unitViewDefinition);
            }

            var spellViews = new List<SpellViewDefinition>();
            var spellViewDefinitionMapper = new SpellViewDefinitionMapper();
            foreach (SpellViewDefinitionDto spellViewDefinitionDto in config.SpellViews)
            {
                var spellViewDefinition = new SpellViewDefinition();
                yield return spellViewDefinitionMapper.Map(spellViewDefinitionDto, spellViewDefinition, context, this._path);
                spellViews.Add(spellViewDefinition);
            }

            var equipmentViews = new List<EquipmentViewDefinition>();
            var equipmentViewDefinitionMapper = new EquipmentViewDefinitionMapper();
            foreach (EquipmentViewDefinitionDto equipmentViewDefinitionDto in config.EquipmentViews)
            {
                var equipmentViewDefinition = new EquipmentViewDefinition();
                yield return equipmentViewDefinitionMapper.Map(equipmentViewDefinitionDto, equipmentViewDefinition, context, this._path);
                equipmentViews.Add(equipmentViewDefinition);
            }

            var weatherViews = new List<WeatherViewDefinition>();
            var weatherViewDefinitionMapper = new WeatherViewDefinitionMapper();
            foreach (WeatherViewDefinitionDto weatherViewDefinitionDto in config.WeatherViews)
            {
                var weatherViewDefinition = new WeatherViewDefinition();
                yield return weatherViewDefinitionMapper.Map(weatherViewDefinitionDto, weatherViewDefinition, context, this._path);
                weatherViews.Add(weatherViewDefinition);
            }

            // The collections built above are handed over by reference, not copied.
            combatViewSettings = new CombatViewSettings
            {
                StatusTypeViews = statusTypeViewDefinitions,
                StatusViews = statuses,
                CombatViewRelationTypes = combatViewRelationTypeDefinitions,
                Pool = config.Pool,
                UnitViews = unitViews,
                SpellViews = spellViews,
                EquipmentViews = equipmentViews,
                WeatherViews = weatherViews,
                Animations = combatAnimationsDefinition,
                AnimationMessagesAvailability = config.AnimationMessagesAvailability,
                DamageHealingMessageTransition = config.DamageHealingMessageTransition,
                ChainAttackMessagesAvailability = config.ChainAttackMessagesAvailability
            };

            // Registered under the base ViewSettings type, so consumers look it up by that type
            // rather than by CombatViewSettings.
            context.Add(typeof(Commons.Settings.Views.ViewSettings), combatViewSettings);
        }
    }
}
