/*
 * Builds a CharacterStateTransitionDefinition from its DTO. It maps each condition through
 * ConditionDefinitionMapper in document order and pairs the result with the To state id.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Models.Condition;
using Calnorex.Game.Settings.Parsers.Dtos.Character;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Mappers.Characters
{
    public class CharacterStateTransitionDefinitionMapper :
        IMapper<CharacterStateTransitionDefinition, CharacterTransitionStateDefinitionDto>
    {
        public CharacterStateTransitionDefinition Map(CharacterTransitionStateDefinitionDto source)
        {
            var conditionDefinitionMapper = MapperFactory.Get<ConditionDefinitionMapper>();

            var conditions = new List<ConditionDefinition>();

            ConditionDefinition conditionDefinition;

            ConditionDefinitionDto conditionDto;
            // All conditions are kept, including repeats. An empty conditions element gives a
            // transition with no conditions, while a null list makes this foreach throw.
            foreach (var condition in source.Conditions)
            {
                conditionDto = condition;

                conditionDefinition = conditionDefinitionMapper.Map(conditionDto);
                conditions.Add(conditionDefinition);
            }
            var transition = new CharacterStateTransitionDefinition(source.To, conditions);
            return transition;
        }
    }
}
