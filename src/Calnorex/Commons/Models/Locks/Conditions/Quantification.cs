#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// How many of the items a condition looks at must meet it: all of them, or any one.
    /// </summary>
    public class Quantification
    {
        private static readonly Dictionary<string, Quantification> byName = new Dictionary<string, Quantification>();

        public static readonly Quantification All = new Quantification("all");
        public static readonly Quantification Any = new Quantification("any");

        private Quantification(string name)
        {
            Name = name;
            byName[name] = this;
        }

        public string Name { get; private set; }

        /// <summary>
        /// All for an empty or unknown name.
        /// </summary>
        public static Quantification GetByName(string name)
        {
            Quantification quantification;
            return name != null && byName.TryGetValue(name.ToLowerInvariant(), out quantification) ? quantification : All;
        }

        /// <summary>
        /// Whether the results of the items meet it; no item meets "all" and not "any".
        /// </summary>
        public bool Holds(IEnumerable<bool> results)
        {
            bool any = false;
            foreach (bool result in results)
            {
                if (result && this == Any)
                {
                    return true;
                }
                if (!result && this == All)
                {
                    return false;
                }
                any = true;
            }
            return this == All && any;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
