/*
 * Turns sub-task property DTOs into task parameter definitions. A reference DTO becomes a
 * SubTaskParameterRefDefinition holding its Ref, and a value DTO becomes a TaskParameterDefinition
 * whose value TypeResolverMapper converts from text using the declared Type.
 */
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
	public class SubTaskPropertyDefinitionMapper : IMapper<AbstractTaskParameterDefinition, SubTaskPropertyDefinitionDto>
	{
		public virtual AbstractTaskParameterDefinition Map(SubTaskRefPropertyDefinitionDto source)
		{
            // A null or empty Ref throws ArgumentNullException naming source.Ref.
            if (string.IsNullOrEmpty(source.Ref))
            {
                throw new System.ArgumentNullException("source.Ref", "SubTaskPropertyDefinitionMapper: source.Ref is null for SubTaskRefPropertyDefinitionDto instance with the Name: [" + source.Name + "]." +
                    " Check configuration maybe <property-ref> tag is misused");
            }
			
			return new SubTaskParameterRefDefinition(source.Name, source.Ref);
		}

		/// <see cref="IMapper.Map"/>
		public virtual AbstractTaskParameterDefinition Map(SubTaskPropertyDefinitionDto source)
		{
			object value = null;
			// The value "*" skips type checking and resolution and leaves the parameter value
			// null; any other value, including null or empty, is resolved. Example: Type "bool"
			// with Value "true" resolves to true through BooleanResolverMapper.
			if(source.Value != "*")
			{
				var typeMapper = MapperFactory.Get<TypeResolverMapper>();
				if (string.IsNullOrEmpty(source.Type))
				{
					throw new System.Exception(string.Format ("The provided Type can't be null for SubTaskPropertyDefinitionDto.Name: [{0}] and  SubTaskPropertyDefinitionDto.Value: [{1}]", source.Name, source.Value));
				}
				value = typeMapper.Map(source.Type, source.Value);
				// A null resolver result is rejected, so a property never ends up with a null
				// value except through "*".
				if (value == null)
				{
					throw new System.Exception("SubTaskPropertyDefinitionMapper: TypeResolverMapper " + source.Name);
				}
			}
			return new TaskParameterDefinition(source.Name, value);
		}
	}
}
