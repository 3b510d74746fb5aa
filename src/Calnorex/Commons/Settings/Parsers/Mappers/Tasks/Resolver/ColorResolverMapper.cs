/*
 * Turns a settings string into a UnityEngine Color. A null or empty value gives the type's default
 * from ReflectionHelper; any other value is split into floats by CsvHelper.GetFloats and passed to
 * ColorUtils.Create as red, green, blue and alpha.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Utils.View;
using System;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
    public class ColorResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
    {
        public string TypeName
        {
            get { return "Color"; }
        }

        public Type Type
        {
            get { return typeof (Color); }
        }

        public virtual object Map(string typeSource, string value)
        {
            switch (value)
            {
                case null:
                case "":
                    {
                        return ReflectionHelper.GetDefaultValue(Type);
                    }
                default:
                    {
                        var colors = CsvHelper.GetFloats(value);
                        // Exactly three floats get an opaque alpha of 1; any other count takes the
                        // fourth float as alpha. For example, "1,0.5,0" becomes (1, 0.5, 0, 1).
                        return colors.Length == 3 ? ColorUtils.Create(colors[0], colors[1], colors[2], 1) : ColorUtils.Create(colors[0], colors[1], colors[2], colors[3]);
                    }
            }
        }
    }
}
