/*
 * A mapper from two strings to an object, tied to one named Type.
 */
using System;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
	public interface ITypeResolverMapper : IMapper<object, string, string>
	{
		string TypeName { get; }
		Type Type { get; }
	}
}
