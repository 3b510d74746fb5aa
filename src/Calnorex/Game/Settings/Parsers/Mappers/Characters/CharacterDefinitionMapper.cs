/*
 * Builds a CharacterDefinition from its DTO by mapping each state through
 * CharacterStateDefinitionMapper. It enforces that state ids and state names are each unique
 * within the character. The two dictionaries serve only as lookup sets for those checks, while the
 * resulting state list keeps document order. Type and ViewPath are passed through unchanged.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Settings.Parsers.Dtos.Character;

namespace Calnorex.Game.Settings.Parsers.Mappers.Characters
{
    public class CharacterDefinitionMapper : IMapper<CharacterDefinition, CharacterDefinitionDto>
    {
        public CharacterDefinition Map(CharacterDefinitionDto source)
        {
            var characterStatesDefinitionMapper = MapperFactory.Get<CharacterStateDefinitionMapper>();

            var states = new List<CharacterStateDefinition>();

            CharacterStateDefinition stateAux;

            var statesDict = new Dictionary<int, CharacterStateDefinition>();
            var names = new Dictionary<string, CharacterStateDefinition>();

            CharacterStateDefinitionDto stateDto;
            // A null States list makes this foreach throw NullReferenceException. An empty list
            // gives a character with no states.
            foreach (var state in source.States)
            {
                stateDto = state;
                stateAux = characterStatesDefinitionMapper.Map(stateDto);
                // Ids are checked before names, so a state that repeats both reports the id. For
                // example, states (1, "idle") and (1, "walk") fail on the id, while (1, "idle")
                // and (2, "idle") fail on the name.
                if (statesDict.ContainsKey(stateAux.ID))
                {
                    throw new Exception(string.Format(
                        "Exist state with the same ID ({0}) for Character type: [{1}] already",
                        stateAux.ID, source.Type));
                }
                statesDict.Add(stateAux.ID, stateAux);
                if (names.ContainsKey(stateAux.Name))
                {
                    throw new Exception(
                        string.Format("Exist state with the same Name ({0}) for Character type: [{1}] already",
                                      stateAux.Name, source.Type));
                }
                names.Add(stateAux.Name, stateAux);
                states.Add(stateAux);
            }

            return new CharacterDefinition(source.Type,states, source.ViewPath);
        }
    }
}
