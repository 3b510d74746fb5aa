/*
 * Builds a CharacterStateDefinition from its DTO. Each transition goes through
 * CharacterStateTransitionDefinitionMapper and each task reference through
 * TaskRefDefinitionMapper, both kept in document order. The id, the name and the two lists are
 * then combined. Both mappers are fetched from MapperFactory on every call. Id and name uniqueness
 * is enforced one level up, by CharacterDefinitionMapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Settings.Parsers.Dtos.Character;

namespace Calnorex.Game.Settings.Parsers.Mappers.Characters
{
    public class CharacterStateDefinitionMapper : IMapper<CharacterStateDefinition, CharacterStateDefinitionDto>
    {
        public CharacterStateDefinition Map(CharacterStateDefinitionDto source)
        {
            var characterStateTransitionDefinitionMapper = MapperFactory.Get<CharacterStateTransitionDefinitionMapper>();
            var characterTaskRefDefinitionMapper = MapperFactory.Get<TaskRefDefinitionMapper>();


            var transitions = new List<CharacterStateTransitionDefinition>();

            CharacterStateTransitionDefinition transition;

            CharacterTransitionStateDefinitionDto transitionDto;

            // Transition targets are not looked up among the character's states at this step, so a
            // to value is carried through as a plain number.
            foreach (var transitionDefinition in source.Transitions)
            {
                transitionDto = transitionDefinition;

                transition = characterStateTransitionDefinitionMapper.Map(transitionDto);
                transitions.Add(transition);
            }
            // Empty transition or task lists produce empty model lists, not null ones. A null list
            // makes its foreach throw.
            var tasks = new List<TaskRefDefinition>();
            TaskRefDefinition taskDefinition;

            TaskRefDefinitionDto taskDefinitionDto;
            foreach (var task in source.Tasks)
            {
                taskDefinitionDto = task;

                taskDefinition = characterTaskRefDefinitionMapper.Map(taskDefinitionDto);
                tasks.Add(taskDefinition);
            }


            var characterDefinition = new CharacterStateDefinition(source.Id, source.Name, transitions, tasks);
            return characterDefinition;
        }
    }
}
