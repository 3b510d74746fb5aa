/*
 * Builds a SubTaskDefinition from a sub-task DTO and its property DTOs. It resolves the sub-task
 * type by name, then maps each property in list order with SubTaskPropertyDefinitionMapper,
 * choosing the reference or value overload by the property's runtime type. A missing name, missing
 * type, unknown type or null result aborts the whole sub-task with an exception, so a definition
 * is built only when every property maps.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Settings.Parsers.Mappers;


namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
	public class SubTaskDefinitionMapper : IMapper<SubTaskDefinition, SubTaskDefinitionDto, List<AbstractSubTaskPropertyDefinitionDto>>
	{
		/// <see cref="IMapper.Map"/>
		public virtual SubTaskDefinition Map(SubTaskDefinitionDto source, List<AbstractSubTaskPropertyDefinitionDto> propertiesDto)
		{
			// The type is resolved before any property, so an unknown type is reported even when
			// properties are also broken.
			var subTaskType = ReflectionHelper.GetCustomType(source.Type);
			
			if (subTaskType==null)
			{
				throw new System.ArgumentException("SubTaskDefinitionMapper: type " + source.Type +" not found.");
			}

			var propertyDefinitionMapper = MapperFactory.Get<SubTaskPropertyDefinitionMapper>();
			AbstractTaskParameterDefinition propertyDefinition;
			var properties = new List<AbstractTaskParameterDefinition>();
			
			// propertiesDto must not be null, or the foreach throws; properties keep their list
			// order in the result.
			foreach(var prop in propertiesDto)
			{
				if (string.IsNullOrEmpty(prop.Name))
				{
					throw new System.ArgumentNullException("Name", "AbstractSubTaskPropertyDefinitionDto instance hasn't Name property.");
				}
				
				// Reference properties skip the Type check below, since they carry a Ref instead
				// of a typed value.
				if (prop is SubTaskRefPropertyDefinitionDto)
				{
					propertyDefinition = propertyDefinitionMapper.Map(prop as SubTaskRefPropertyDefinitionDto);
				}
				else
				{
					var subTaskProp = prop as SubTaskPropertyDefinitionDto;
					// This check runs even when Value is "*", so on this path a wildcard property
					// still needs a Type, although the value overload alone would accept it
					// without one.
					if (string.IsNullOrEmpty(subTaskProp.Type))
					{
						throw new System.ArgumentNullException(string.Format("The provided Type of the SubTaskPropertyDefinitionDto instance can't be null for SubTaskPropertyDefinitionDto.Name: [{0}] and  SubTaskPropertyDefinitionDto.Value: [{1}] for subTask: [{2}]", subTaskProp.Name, subTaskProp.Value, source.Type));
					}
					propertyDefinition = propertyDefinitionMapper.Map(prop as SubTaskPropertyDefinitionDto);
				}
				
				// The Map methods called here are virtual and the mapper comes from MapperFactory,
				// so this guards against an implementation that returns null.
				if (propertyDefinition == null)
				{
					throw new System.ArgumentException("SubTaskDefinitionMapper: Creating instance failed for SubTaskRefPropertyDefinitionDto instance with name: " + prop.Name + ".");
				}
				
				properties.Add(propertyDefinition);
			}
			
			return new SubTaskDefinition(subTaskType, properties);
		}
	}
}
