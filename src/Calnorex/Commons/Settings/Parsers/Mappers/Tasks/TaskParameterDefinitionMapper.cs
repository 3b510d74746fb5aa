/*
 * Converts task parameter DTO lists into model parameter lists and merges one task definition onto
 * another, at both the DTO and the model level. Judging by its error message, source is the task
 * being overridden and target is the task that overrides it. The DTO merge rebuilds the target's
 * parameter list: each target parameter takes type and required flag from the source but keeps its
 * own value, and source parameters the target does not name are appended. The model merge only
 * adds parameters the target lacks. Both merges replace the target's sub-task and resources with
 * the source's.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
    public class TaskParameterDefinitionMapper : IMapper, IMapper<TaskParameterListDefinition, List<TaskParameterDefinitionDto>>
    {
        public void Merge(TaskDefinitionDto source, TaskDefinitionDto target)
        {
            Dictionary<string, TaskParameterDefinitionDto> sourceParameters = new Dictionary<string, TaskParameterDefinitionDto>();
            HashSet<string> targetParameters = new HashSet<string>();
            List<TaskParameterDefinitionDto> mergedParameters = new List<TaskParameterDefinitionDto>();

            foreach (TaskParameterDefinitionDto parameter in source.Parameters)
            {
                // Dictionary.Add throws on a repeated name, so the source must declare each
                // parameter name once.
                sourceParameters.Add(parameter.Name, parameter);
            }

            foreach (TaskParameterDefinitionDto parameter in target.Parameters)
            {
                // Filled before the merge loop so the final loop can skip the source names that
                // the target already covers.
                targetParameters.Add(parameter.Name);
            }

            // Target parameters come first, in target order; for source {a, b} and target {b}, the
            // merged list holds b with source type and required and target value, then a.
            foreach (TaskParameterDefinitionDto parameter in target.Parameters)
            {
                if (sourceParameters.ContainsKey(parameter.Name))
                {
                    TaskParameterDefinitionDto newParameter = new TaskParameterDefinitionDto();
                    TaskParameterDefinitionDto sourceParameter = sourceParameters[parameter.Name];

                    newParameter.Name = parameter.Name;
                    newParameter.Type = sourceParameter.Type;
                    newParameter.Required = sourceParameter.Required;
                    newParameter.Value = parameter.Value;

                    mergedParameters.Add(newParameter);
                }
                else
                {
                    // A target parameter the source does not declare aborts the merge.
                    throw new ArgumentException("TaskParameterDefinitionMapper: parameter " + parameter.Name + " not defined in overriden task " + source.Name + ".");
                }
            }

            foreach (string parameter in sourceParameters.Keys)
            {
                if (!targetParameters.Contains(parameter))
                {
                    mergedParameters.Add(sourceParameters[parameter]);
                }
            }

            // Assigned only after both loops, so a thrown exception leaves target.Parameters as it
            // was.
            target.Parameters = mergedParameters;
            target.SubTask = source.SubTask;
            target.Resources = source.Resources;
        }

        public void Merge(TaskDefinition source, TaskDefinition target)
        {
            // The opposite of the DTO merge: parameters the target already has keep the target's
            // definition completely, and only missing names are copied over.
            foreach (TaskParameterDefinition parameter in source.TaskParameterListDefinition.GetValues())
            {
                if (!target.TaskParameterListDefinition.HasParameter(parameter.Name))
                {
                    target.TaskParameterListDefinition.AddParameter(parameter);
                }
            }

            target.TaskResourceDefinition = source.TaskResourceDefinition;
            target.SubTaskDefinition = source.SubTaskDefinition;
        }

        public virtual TaskParameterListDefinition Map(List<TaskParameterDefinitionDto> dtos)
        {
            TypeResolverMapper typeMapper = MapperFactory.Get<TypeResolverMapper>();
            TaskParameterListDefinition taskParameterListDefinition = new TaskParameterListDefinition();

            foreach (TaskParameterDefinitionDto dto in dtos)
            {
                // A null or empty type stops the whole list, because the type decides how the
                // value is converted.
                if (string.IsNullOrEmpty(dto.Type))
                {
                    throw new ArgumentNullException("Parameter type " + dto.Name + ", not defined.");
                }

                // Which type strings and values are accepted is decided by TypeResolverMapper.
                object value = typeMapper.Map(dto.Type, dto.Value);
                
                TaskParameterDefinition parameter = new TaskParameterDefinition(dto.Name, value, dto.Required);
                
                taskParameterListDefinition.AddParameter(parameter);
            }

            return taskParameterListDefinition;
        }
    }
}
