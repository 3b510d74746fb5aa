/*
 * Resolves Vector3 property values; TypeResolverMapper registers it under "Vector3" and
 * "UnityEngine.Vector3".
 */
using System;
using UnityEngine;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
	public class Vector3ResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
	{
		public string TypeName
		{
			get { return "Vector3"; }
		}
		
		public Type Type
		{
			get { return typeof(Vector3); }
		}

		public virtual object Map(string typeSource, string value)
		{
			switch (value)
			{
				// Null and empty text both give the reflection default of UnityEngine.Vector3.
				case null:
				case "": //Empty
					return (Vector3)ReflectionHelper.GetDefaultValue(ReflectionHelper.GetCustomType("UnityEngine.Vector3"));
				// The words one and zero are matched exactly, so "One" falls through to number
				// parsing.
				case "one":
					return Vector3.one;
				case "zero":
					return Vector3.zero;
				default:
					// Only the first three floats become x, y and z, and extra ones are ignored;
					// fewer than three makes the indexing throw.
					float[] values = CsvHelper.GetFloats(value);
					return new Vector3(values[0], values[1], values[2]);
			}
		}
	}
}
