/*
 * Converts a resource DTO into a TaskResourceDefinition, mapping each property DTO in order
 * through the SubTaskPropertyDefinitionMapper from MapperFactory and handing the name and
 * resulting list to the constructor.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
    public class TaskResourceDefinitionMapper : IMapper, IMapper<TaskResourceDefinition, TaskResourceDefinitionDto>
    {
        public virtual TaskResourceDefinition Map(TaskResourceDefinitionDto source)
        {
            SubTaskPropertyDefinitionMapper propertiesMapper = MapperFactory.Get<SubTaskPropertyDefinitionMapper>();
            List<AbstractTaskParameterDefinition> properties = new List<AbstractTaskParameterDefinition>();
            AbstractTaskParameterDefinition prop;

            // Properties is iterated directly, so the DTO must supply a list; an empty list gives
            // a resource with no properties.
            foreach (SubTaskPropertyDefinitionDto propDto in source.Properties)
            {
                prop = propertiesMapper.Map(propDto);
                properties.Add(prop);
            }

            return new TaskResourceDefinition(source.Name, properties);
        }
    }
}
