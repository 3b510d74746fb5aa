/*
 * Copies a stat DTO's name, icon name and atlas name into a new ViewStatDefinition, in that order,
 * without checks or defaults; no other DTO fields are read.
 */
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Views;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Views
{
    public class ViewStatDefinitionMapper : IMapper, IMapper<ViewStatDefinition, ViewStatDefinitionDto>
    {
        public virtual ViewStatDefinition Map(ViewStatDefinitionDto source)
        {
            ViewStatDefinition statDefinition = new ViewStatDefinition(source.Name,
                                                                       source.IconName,
                                                                       source.AtlasName);
            return statDefinition;
        }
    }
}
