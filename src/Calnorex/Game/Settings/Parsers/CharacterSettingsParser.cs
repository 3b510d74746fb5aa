/*
 * Turns a deserialized CharacterConfigDto into one CharacterSettings. Map walks the three DTO
 * lists in turn, using a mapper fetched from MapperFactory for each kind. Characters are mapped
 * and keyed by their type, managers are mapped and keyed by their own type, and start conditions
 * are mapped in document order. A repeated character type or manager type throws, which aborts the
 * whole parse, so no partial settings are produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Models.Condition;
using Calnorex.Game.Settings.Character;
using Calnorex.Game.Settings.Parsers.Dtos.Character;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;
using Calnorex.Game.Settings.Parsers.Mappers.Characters;

namespace Calnorex.Game.Settings.Parsers
{
    public class CharacterSettingsParser : BaseSettingsParser<CharacterConfigDto>
    {
        public CharacterSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Map is an iterator, so nothing runs until the first MoveNext. That call does all the
        /// mapping and then yields the single settings object, and the next call ends the sequence.
        /// Any mapping exception surfaces from MoveNext.
        /// </summary>
        protected override IEnumerator Map(CharacterConfigDto config, ParserContext context)
        {
            var characterDefinitionMapper = MapperFactory.Get<CharacterDefinitionMapper>();
            var characterManagerDefinitionMapper = MapperFactory.Get<CharacterManagerDefinitionMapper>();

            CharacterDefinition characterDef;

            var characterDefinitions = new Dictionary<string, CharacterDefinition>();

            foreach (var characterDefinitionDto in config.CharacterDefinitions)
            {
                characterDef = characterDefinitionMapper.Map(characterDefinitionDto);

                // The explicit check produces a message that names the duplicate type, instead of
                // the generic error Add would throw. For example, with two characters of type
                // "cat", the second one fails.
                if (characterDefinitions.ContainsKey(characterDef.Type))
                {
                    throw new Exception(
                        string.Format("Exists Character type: [{0}] already", characterDef.Type));
                }

                characterDefinitions.Add(characterDef.Type, characterDef);
            }

            var characterManagerDefinitions = new Dictionary<string, CharacterManagerDefinition>();
            CharacterManagerDefinition aux;

            foreach (var managerDefinitionDto in config.ManagerDefinitions)
            {
                aux = characterManagerDefinitionMapper.Map(managerDefinitionDto);
                // Managers must be unique by manager type alone, not by the pair of type and
                // Character. Two managers of the same type fail even when they belong to different
                // characters.
                if (characterManagerDefinitions.ContainsKey(aux.Type))
                {
                    throw new Exception(string.Format("Exists Character Manager Type: [{0}], for Character: [{1}], " +
                                                      "already.", aux.Type, aux.Character));
                }
                characterManagerDefinitions.Add(aux.Type, aux);
            }

            var conditionDefinitionMapper = MapperFactory.Get<ConditionDefinitionMapper>();
            var conditions = new List<ConditionDefinition>();
            ConditionDefinition conditionDefinition;

            // Start conditions keep their order and any duplicates. Nothing is checked here beyond
            // what the condition mapper enforces.
            foreach (ConditionDefinitionDto conditionDefinitionDto in config.StartConditions)
            {
                conditionDefinition = conditionDefinitionMapper.Map(conditionDefinitionDto);
                conditions.Add(conditionDefinition);
            }
            yield return new CharacterSettings(conditions, characterManagerDefinitions, characterDefinitions);

            yield break;
        }
    }
}
