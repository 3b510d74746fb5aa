#region

using System;
using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities
{
    /// <summary>
    /// Holds capabilities in the order they were added. A lookup by type answers the first one
    /// that is of that type (a class, a base class or an interface).
    /// </summary>
    public class Capable : ICapable
    {
        private readonly List<ICapability> capabilities = new List<ICapability>();

        public virtual bool HasCapability<T>() where T : ICapability
        {
            return HasCapability(typeof(T));
        }

        public virtual bool HasCapability(Type type)
        {
            return GetCapability(type) != null;
        }

        public virtual T GetCapability<T>() where T : ICapability
        {
            return (T)GetCapability(typeof(T));
        }

        public virtual object GetCapability(Type type)
        {
            foreach (ICapability capability in capabilities)
            {
                if (type.IsInstanceOfType(capability))
                {
                    return capability;
                }
            }
            return null;
        }

        /// <summary>
        /// A capability of the same class as one already there takes its place.
        /// </summary>
        public virtual void AddCapability(ICapability capability)
        {
            int index = capabilities.FindIndex(c => c.GetType() == capability.GetType());
            if (index >= 0)
            {
                capabilities[index] = capability;
            }
            else
            {
                capabilities.Add(capability);
            }
        }

        public bool RemoveCapability(ICapability capability)
        {
            return capabilities.Remove(capability);
        }

        public IEnumerable<ICapability> GetCapabilities()
        {
            return capabilities;
        }
    }
}
