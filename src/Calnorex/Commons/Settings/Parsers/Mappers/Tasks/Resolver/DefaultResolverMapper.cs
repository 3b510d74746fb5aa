/*
 * Acts as the fallback resolver that TypeResolverMapper uses for any type name with no registered
 * mapper: it looks the name up through ReflectionHelper and converts the value to that type.
 */
using System;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Settings.Parsers.Dtos;
using Calnorex.Commons.Settings.Parsers.Mappers;


namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
	public class DefaultResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
	{
		public string TypeName
		{
			get { return "default"; }
		}

		public Type Type
		{
			get { return typeof(object); }
		}

		public object Map(string typeSource, string value)
		{
			var type = ReflectionHelper.GetCustomType(typeSource);

			// An unknown type name throws rather than returning null.
			if(type == null)
			{
				throw new Exception("Type " + typeSource + " not found.");
			}
			else
			{
				// A null or empty value yields the type's default value without calling
				// ConvertToType.
				if (string.IsNullOrEmpty(value))
				{
					return ReflectionHelper.GetDefaultValue(type);
				}
				else
				{
					return ReflectionHelper.ConvertToType(type, value);
				}
			}
		}
	}
}
