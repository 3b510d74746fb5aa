/*
 * Resolves property values declared as bool; TypeResolverMapper registers it under "bool" and
 * under "System.Boolean", the name of its Type.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
    public class BooleanResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
    {
        public string TypeName
        {
            get { return "bool"; }
        }

        public Type Type
        {
            get { return typeof(Boolean); }
        }

        public object Map(string typeSource, string value)
        {
            Boolean result;

            // Boolean.TryParse ignores case and surrounding spaces, so "True" gives true, while
            // "1", "yes", null or any other text gives false without an error.
            if (Boolean.TryParse(value, out result))
            {
                return result;
            }
            else
            {
                return false;
            }
        }
    }
}
