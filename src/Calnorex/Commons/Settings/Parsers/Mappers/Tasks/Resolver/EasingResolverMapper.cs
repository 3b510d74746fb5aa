/*
 * Resolves EaseFunction property values by taking the function stored under the value text in
 * Float.EaseByType; there is no fallback, so the text must match a key there.
 */
using System;
using static Calnorex.Commons.Utils.View.Easing;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
    public class EasingResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
    {
        public string TypeName
        {
            get { return "EaseFunction"; }
        }

        public Type Type
        {
            get { return typeof(Float.EaseFunction); }
        }

        public virtual object Map(string typeSource, string value)
        {
            return Float.EaseByType[value];
        }
    }
}
