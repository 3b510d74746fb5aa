/*
 * Builds a CombatStatsDefinition for one level of an item from its combat stats DTO, the matching
 * view definition, the combat view settings and a map of skill types. Attacks and skills go
 * through their own mappers in DTO order, and any failure is rethrown with the level, and for
 * skills the skill name, at the front of the message. Resistances, damage modifiers, the reward
 * bonus and two rewards are mapped next. Damage modifiers are keyed by damage type and each type
 * may appear once. Missing numeric stats fall back to zero.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class CombatStatsMapper : 
        IMapper<CombatStatsDefinition, 
                int,
                CombatStatsDto, 
                CombatStatsViewDefinition,
                CombatViewSettings,
                Dictionary<string, SkillType>>
    {
        /// <summary>
        /// sourceCode is handed to every attack and skill mapper and appears as the item code in
        /// the modifier error messages.
        /// </summary>
        public CombatStatsDefinition Map(int sourceCode,
                                         CombatStatsDto source,
                                         CombatStatsViewDefinition combatStatsViewDefinition,
                                         CombatViewSettings combatViewSettings,
                                         Dictionary<string, SkillType> skillTypes)
        {
            AttackDefinitionMapper attackMapper = MapperFactory.Get<AttackDefinitionMapper>();
            List<AttackDefinition> attacks = new List<AttackDefinition>();
            foreach (AttackDto attackDto in source.Attacks)
            {
                try
                {
                    AttackDefinition attack = attackMapper.Map(sourceCode, attackDto, combatStatsViewDefinition, combatViewSettings, skillTypes);
                    attacks.Add(attack);
                }
                catch (Exception e)
                {
                    // Rethrows as a plain Exception with the level in front, so level 3 and
                    // message "X" give "CombatStatsDefinition Level 3. X"; the new exception has
                    // no inner exception.
                    throw new Exception("CombatStatsDefinition Level " + source.Level + ". " + e.Message);
                }
            }
            SkillDefinitionMapper skillMapper = MapperFactory.Get<SkillDefinitionMapper>();
            List<SkillDefinition> skills = new List<SkillDefinition>();
            foreach (SkillDto skillDto in source.Skills)
            {
                try
                {
                    SkillDefinition skill = skillMapper.Map(sourceCode, skillDto, combatStatsViewDefinition, combatViewSettings, skillTypes);
                    skills.Add(skill);
                }
                catch (Exception e)
                {
                    // Wrapped as for attacks, with the skill's name added after the level.
                    throw new Exception("CombatStatsDefinition Level " + source.Level + " Skill " + skillDto.Name + ". " + e.Message);
                }
            }
            ResistancesDefinitionMapper resistancesMapper = MapperFactory.Get<ResistancesDefinitionMapper>();
            ResistancesDefinition resistances = resistancesMapper.Map(source.Resistances);

            // Modifiers are keyed by the DamageType the mapper returns, not by the raw string in
            // the DTO.
            Dictionary<DamageType, DamageModifier> modifiers = new Dictionary<DamageType, DamageModifier>();
            DamageModifierMapper damageModifierMapper = MapperFactory.Get<DamageModifierMapper>();
            foreach (DamageModifierDto modifierDto in source.Modifiers)
            {
                // A modifier with a null or empty damage type is rejected before mapping, and the
                // message names the item code and level.
                if (string.IsNullOrEmpty(modifierDto.DamageType))
                {
                    throw new Exception("CombatStats Modifier has no DamageType defined! ItemCode: "
                        + sourceCode + " Level: " + source.Level + ". Check combat-config.xml.");
                }

                DamageModifier damageModifier = damageModifierMapper.Map(modifierDto);
                // A second modifier for the same damage type throws rather than replacing the
                // first, so the indexer assignment below only ever adds.
                if (modifiers.ContainsKey(damageModifier.DamageType))
                {
                    throw new Exception("Duplicate CombatStats Modifier DamageType! ItemCode: "
                        + sourceCode + " Level: " + source.Level + ". Check combat-config.xml.");
                }
                modifiers[damageModifier.DamageType] = damageModifier;
            }

            // The reward bonus and both rewards are passed straight to their mappers with no null
            // check here.
            RewardBonusDefinition rewardBonus = MapperFactory.Get<RewardBonusDefinitionMapper>().Map(source.RewardBonus);
            ITradeValue heroKillReward = MapperFactory.Get<RewardMapper>().Map(source.HeroKillReward);
            ITradeValue survivalReward = MapperFactory.Get<RewardMapper>().Map(source.SurvivalReward);
            // Each optional stat falls back to zero when its DTO element is null; a missing damage
            // bonus gives 0 for both min and max, and a missing evasion gives 0f.
            CombatStatsDefinition stats = new CombatStatsDefinition(
                source.Level,
                source.Hp != null ? source.Hp.Value : 0,
                source.DamageBonus != null ? source.DamageBonus.Min : 0,
                source.DamageBonus != null ? source.DamageBonus.Max : 0,
                source.CriticalBonus != null ? source.CriticalBonus.Value : 0,
                source.Evasion != null ? source.Evasion.Value : 0f,
                source.Lives != null ? source.Lives.Value : 0,                
                resistances,
                modifiers,
                attacks,
                skills,
                combatStatsViewDefinition,
                rewardBonus,
                heroKillReward,
                survivalReward);
            return stats;
        }
    }
}
