/*
 * Builds a CharacterManagerDefinition from its DTO. The whole parameter list goes through
 * TaskParameterDefinitionMapper in one call, and each spawn condition goes through
 * ConditionDefinitionMapper in document order. The manager's type and character strings are passed
 * through unchanged.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Models.Condition;
using Calnorex.Game.Settings.Parsers.Dtos.Character;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Mappers.Characters
{
    public class CharacterManagerDefinitionMapper : IMapper<CharacterManagerDefinition, CharacterManagerDefinitionDto>
    {
        public CharacterManagerDefinition Map(CharacterManagerDefinitionDto source)
        {
            var conditionDefinitionMapper = MapperFactory.Get<ConditionDefinitionMapper>();
            var taskDefinitionMapper = MapperFactory.Get<TaskParameterDefinitionMapper>();

            // Parameters are mapped as one list, so any checks on them are left to that mapper.
            var parameters = taskDefinitionMapper.Map(source.Parameters);
            var conditions = new List<ConditionDefinition>();

            ConditionDefinition conditionDefinition;

            ConditionDefinitionDto conditionDefinitionDto;

            // Unlike states and character types, spawn conditions are not checked for duplicates
            // here. A null Conditions list makes this foreach throw NullReferenceException.
            foreach (var dto in source.Conditions)
            {
                conditionDefinitionDto = dto;

                conditionDefinition = conditionDefinitionMapper.Map(conditionDefinitionDto);
                conditions.Add(conditionDefinition);
            }
            return new CharacterManagerDefinition(source.Type,source.Character,parameters, conditions);
        }
    }
}
