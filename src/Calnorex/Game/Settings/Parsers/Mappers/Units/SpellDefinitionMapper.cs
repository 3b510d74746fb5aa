/*
 * Builds a SpellDefinition from its DTO by looking up the spell's view definition by code, mapping
 * the single nested attack against that view's attack view, and parsing the attack type string.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class SpellDefinitionMapper : IMapper<SpellDefinition, SpellDefinitionDto, CombatViewSettings, Dictionary<string, SkillType>>
    {
        #region IMapper implementation

        public SpellDefinition Map (SpellDefinitionDto source, CombatViewSettings combatViewSettings, Dictionary<string, SkillType> skillTypes)
        {
            // The view is fetched first because mapping the attack needs its AttackView.
            var spellViewDefinition = combatViewSettings.GetSpellViewDefinition(source.Code);
            var attackDefinitionMapper = MapperFactory.Get<AttackDefinitionMapper>();
            AttackDefinition attack;
            try
            {
                attack = attackDefinitionMapper.Map(source.Code, source.Attack, spellViewDefinition.AttackView, combatViewSettings, skillTypes);
            }
            catch (Exception e)
            {
                // The spell code is prefixed to the inner message so errors name the spell whose
                // attack failed.
                throw new Exception("SpellDefinition Code " + source.Code + ". " + e.Message);
            }

            // The attack type is parsed with the same static helper the unit mapper uses.
            var spell = new SpellDefinition(source.Code, AttackDefinitionMapper.ParseAttackType(source.AttackType), attack, spellViewDefinition);

            return spell;
        }
        #endregion
    }
}
