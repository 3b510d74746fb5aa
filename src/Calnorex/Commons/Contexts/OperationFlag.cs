using System.Collections.Generic;

namespace Calnorex.Commons.Contexts
{
    /// <summary>
    /// An option that goes with an operation, and over the wire by Name.
    /// </summary>
    public class OperationFlag
    {
        /// <summary>
        /// Must stay above the static instances: static fields initialise in text order.
        /// </summary>
        protected static Dictionary<string, OperationFlag> register = new Dictionary<string, OperationFlag>();

        public static readonly OperationFlag PayBribe = new OperationFlag("PayBribe");
        public static readonly OperationFlag DuplicateReward = new OperationFlag("DuplicateReward");
        public static readonly OperationFlag Overflow = new OperationFlag("Overflow");
        public static readonly OperationFlag Rematch = new OperationFlag("Rematch");

        public OperationFlag(string name)
        {
            Name = name;
            register.Add(name, this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null or unknown names give null.
        /// </summary>
        public static OperationFlag GetByName(string name)
        {
            OperationFlag flag;
            return (name != null && register.TryGetValue(name, out flag)) ? flag : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
