#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using DObject = System.Object;

#endregion

namespace Calnorex.Commons.Contexts
{
    /// <summary>
    /// Keyed values and flags that travel with one operation through the services.
    /// </summary>
    public class BasicOperationContext : IOperationContext
    {
        private readonly Dictionary<string, DObject> values = new Dictionary<string, DObject>();
        private readonly List<OperationFlag> flags = new List<OperationFlag>();

        public BasicOperationContext()
        {
        }

        public BasicOperationContext(IEnumerable<OperationFlag> flags)
        {
            if (flags != null)
            {
                this.flags.AddRange(flags);
            }
        }

        public IEnumerable<string> Keys
        {
            get { return values.Keys; }
        }

        public IEnumerable<OperationFlag> Flags
        {
            get { return flags; }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// A missing key gives null.
        /// </summary>
        public DObject Get(string key)
        {
            DObject value;
            values.TryGetValue(key, out value);
            return value;
        }

        public T Get<T>(string key)
        {
            DObject value = Get(key);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// A later value for the same key replaces the earlier one.
        /// </summary>
        public void Put(string key, DObject value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Stored under its class name with a lower-case first letter, so an Item is "item".
        /// </summary>
        public void Put(ICapable capable)
        {
            string name = capable.GetType().Name;
            Put(char.ToLowerInvariant(name[0]) + name.Substring(1), capable);
        }

        public bool HasFlag(OperationFlag flag)
        {
            return flags.Contains(flag);
        }

        public void AddFlag(OperationFlag flag)
        {
            if (!flags.Contains(flag))
            {
                flags.Add(flag);
            }
        }
    }
}
