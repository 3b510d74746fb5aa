/*
 * Maps a view type DTO into a ViewTypeDefinition whose states are stored in a dictionary keyed by
 * state name, each state converted through the ViewTypeStateDefinitionMapper from MapperFactory.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Views;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Views
{
    public class ViewTypeDefinitionMapper : IMapper, IMapper<ViewTypeDefinition, ViewTypeDefinitionDto>
    {
        public virtual ViewTypeDefinition Map(ViewTypeDefinitionDto source)
        {
            if( source == null || source.States == null)
            {
                Debug.Log("Lala");
            }
            // Sized to the number of states, since each state adds exactly one entry.
            var stateDefinitions = new Dictionary<string , ViewTypeStateDefinition>(source.States.Count);
            var stateMapper = MapperFactory.Get<ViewTypeStateDefinitionMapper>();
            foreach (var stateDef in source.States)
            {
                // Dictionary.Add throws on a repeated state name, so state names must be unique
                // within one type.
                stateDefinitions.Add(stateDef.Name , stateMapper.Map(stateDef));
            }
            return new ViewTypeDefinition(source.Name , source.Path , stateDefinitions);
        }
    }
}
