using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
	public class TypeResolverMapper : IMapper<object, string, string>
	{
		/// <summary>
		/// The default resolver is shared, so the registry and the fallback use the same instance.
		/// </summary>
		protected readonly ITypeResolverMapper DefaultTypeMapper = new DefaultResolverMapper();
		public Dictionary<string, ITypeResolverMapper> typeMappers = new Dictionary<string, ITypeResolverMapper>();

		public TypeResolverMapper()
		{
			Setup();
		}

		protected void Setup()
		{
			// Each mapper is registered under both its short name and its full type name, for
			// example "Vector3" and "UnityEngine.Vector3". A later mapper with the same key
			// replaces an earlier one.
			foreach (var mapper in GetTypeMappers())
			{
				typeMappers[mapper.TypeName] = mapper;
				typeMappers[mapper.Type.ToString()] = mapper;
			}
		}

		/// <summary>
		/// Subclasses can override this to add or replace resolvers. It runs from the constructor,
		/// before any subclass constructor body.
		/// </summary>
		protected virtual IEnumerable<ITypeResolverMapper> GetTypeMappers()
		{
			yield return DefaultTypeMapper;
			yield return new Vector3ResolverMapper();
			yield return new QuaternionResolverMapper();
			yield return new ColorResolverMapper();
			yield return new BooleanResolverMapper();
			yield return new EasingResolverMapper();
		}

		/**
		 * Maps a string value to any registered object. If there isn't any type mapper associated with given name, it will be returned a DefaultResolverMapper, a resolver that uses ReflectionHelper (can be slow).
		 */
		public virtual object Map(string typeSource, string value)
		{
			var typeMapper = GetTypeMapper(typeSource);
			return typeMapper.Map(typeSource, value);
		}

		private ITypeResolverMapper GetTypeMapper(string typeSource)
		{
			ITypeResolverMapper typeMapper;
			// Lookup is exact and case-sensitive, so "vector3" falls through to the reflection
			// resolver.
			if (typeMappers.TryGetValue(typeSource, out typeMapper))
			{
				return typeMapper;
			}
			return DefaultTypeMapper;
		}
	}
}
