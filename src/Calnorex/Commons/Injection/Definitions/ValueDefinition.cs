using System.Collections.Generic;

namespace Calnorex.Commons.Injection.Definitions
{
    /// <summary>
    /// A constructor argument, property value or list element: a literal text converted to the
    /// target type, a reference to another object by id, an inner object, or a list of values.
    /// </summary>
    public class ValueDefinition
    {
        public string Literal { get; set; }

        public string Ref { get; set; }

        public ObjectDefinition Object { get; set; }

        public List<ValueDefinition> List { get; set; }
    }
}
