/*
 * Builds a ConditionDefinition from its DTO. Each property element is mapped through
 * SubTaskPropertyDefinitionMapper, cast to TaskParameterDefinition and stored by its name. The
 * properties are then combined with the condition type and the invert flag.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks;
using Calnorex.Game.Models.Condition;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Mappers.Characters
{
    public class ConditionDefinitionMapper : IMapper<ConditionDefinition, ConditionDefinitionDto>
    {
        public ConditionDefinition Map(ConditionDefinitionDto source)
        {
            var taskMapper = MapperFactory.Get<SubTaskPropertyDefinitionMapper>();
            var properties = new Dictionary<string, TaskParameterDefinition>();

            TaskParameterDefinition propertyDefinition;

            SubTaskPropertyDefinitionDto propertyDefinitionDto;

            var propertyDtos = source.Properties;
            // Count is read once; the list is not changed inside the loop, so this equals reading
            // it on every pass. A null Properties list throws here.
            int propertyDtosCount = propertyDtos.Count;
            for (int i = 0; i < propertyDtosCount; i++)
            {
                propertyDefinitionDto = propertyDtos[i];
                // The cast throws InvalidCastException if the mapper returns anything other than a
                // TaskParameterDefinition.
                propertyDefinition = (TaskParameterDefinition)taskMapper.Map(propertyDefinitionDto);
                // Property names must be unique within one condition. For example, two property
                // elements named "speed" throw ArgumentException on the second, and the message
                // names the condition type.
                if (properties.ContainsKey(propertyDefinition.Name))
                {
                    throw new ArgumentException(
                        string.Format("Already exist a property with the name:[{0}] for condition of Type: [{1}] ",
                                      propertyDefinition.Name,source.Type));
                }
                properties.Add(propertyDefinition.Name, propertyDefinition);
            }
            return new ConditionDefinition(source.Type, source.Invert, properties);
        }
    }
}
