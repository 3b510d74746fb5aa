/*
 * Defines an attribute that holds one Type and can be placed more than once on classes, structs,
 * interfaces and methods.
 */
using System;

namespace Calnorex.Commons.Xml.Attributes
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface,
        AllowMultiple = true)]
    public class XmlIncludeAttribute : Attribute
    {
        /// <summary>
        /// Leaves Type null until the property is set.
        /// </summary>
        public XmlIncludeAttribute()
        {
        }

        public XmlIncludeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; set; }
    }
}
