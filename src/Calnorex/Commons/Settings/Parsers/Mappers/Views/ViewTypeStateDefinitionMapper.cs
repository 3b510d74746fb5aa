/*
 * Creates a ViewTypeStateDefinition from the DTO's name, strategy and controller, passing each
 * value through unchanged.
 */
using UnityEngine;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Views;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Views
{
    public class ViewTypeStateDefinitionMapper : IMapper, IMapper<ViewTypeStateDefinition, ViewTypeStateDefinitionDto>
    {
        public virtual ViewTypeStateDefinition Map(ViewTypeStateDefinitionDto source)
        {
            return new ViewTypeStateDefinition(source.Name , source.Strategy, source.Controller);
        }
    }
}
