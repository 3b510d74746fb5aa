/*
 * Turns a settings string into a UnityEngine Quaternion. A null or empty value gives the type's
 * default from ReflectionHelper, and the word "identity" gives Quaternion.identity. Any other
 * value is read by CsvHelper.GetFloats as x, y, z and w, in that order.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver
{
    public class QuaternionResolverMapper : IMapper<object, string, string>, ITypeResolverMapper
    {
        public string TypeName
        {
            get { return "Quaternion"; }
        }

        public Type Type
        {
            get { return typeof (Quaternion); }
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
                // Matching is exact, so "Identity" or " identity" falls through to float parsing.
                case "identity":
                    {
                        return Quaternion.identity;
                    }
                default:
                    {
                        var quaternions = CsvHelper.GetFloats(value);
                        // For example, "0,0,0,1" gives x=0, y=0, z=0, w=1. The components are used
                        // as given, and the constructor does not normalize them.
                        return new Quaternion(quaternions[0], quaternions[1], quaternions[2], quaternions[3]);
                    }
            }
        }

    }
}
