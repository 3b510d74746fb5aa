/*
 * Builds a TaskRefDefinition from its DTO, passing reference and name through unchanged and
 * converting the parameters with the TaskParameterDefinitionMapper from MapperFactory, so a
 * parameter without a type makes the whole reference fail.
 */
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
    public class TaskRefDefinitionMapper : IMapper, IMapper<TaskRefDefinition, TaskRefDefinitionDto>
    {
        public virtual TaskRefDefinition Map(TaskRefDefinitionDto source)
        {
            TaskParameterDefinitionMapper paramMapper = MapperFactory.Get<TaskParameterDefinitionMapper>();
            TaskParameterListDefinition taskParameterList = paramMapper.Map(source.Parameters);         
            return new TaskRefDefinition(source.Reference, source.Name, taskParameterList);
        }
    }
}
