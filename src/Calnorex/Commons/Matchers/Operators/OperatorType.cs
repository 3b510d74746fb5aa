using System.Collections.Generic;

namespace Calnorex.Commons.Matchers.Operators
{
    /// <summary>
    /// The comparisons a relational operator makes, by the name the settings give them.
    /// </summary>
    public class OperatorType
    {
        /// <summary>
        /// Must stay above the static instances, which add themselves to it.
        /// </summary>
        private static readonly Dictionary<string, OperatorType> register = new Dictionary<string, OperatorType>();

        public static readonly OperatorType Eq = new OperatorType("eq");
        public static readonly OperatorType Ne = new OperatorType("ne");
        public static readonly OperatorType Lt = new OperatorType("lt");
        public static readonly OperatorType Le = new OperatorType("le");
        public static readonly OperatorType Gt = new OperatorType("gt");
        public static readonly OperatorType Ge = new OperatorType("ge");

        private OperatorType(string name)
        {
            Name = name;
            register.Add(name, this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null or unknown names give null.
        /// </summary>
        public static OperatorType GetByName(string name)
        {
            OperatorType type;
            return name != null && register.TryGetValue(name, out type) ? type : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
